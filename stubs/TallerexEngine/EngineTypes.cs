// Stand-in for the mail engine's types that OST Extractor Pro uses; the real engine can't be had.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace TallerexMIMEEngineCommon
{
    public interface IProgressPresenterRef
    {
        bool Canceled { get; set; }
        void SetCurrentTotal(long val);
        void SetOverallTotal(long val);
        void IncrementCurrentBy(long val);
        void SetCurrentProgressLabel(string val);
        void SetOverAllFoldersLabel(string val);
        void SetProgressMessage(string val);
        void SetTitle(string val);
        void BeginProgress();
        void EndProgress();
    }

    public interface IAssetFolderRef
    {
        string GetName();
        long GetTotalUnits();
        List<IAssetFolderRef> GetSubFolders();
    }

    public enum OperationResultCodeEnum
    {
        Succeeded,
        Canceled,
        Failed
    }

    public class CopyResultRef
    {
        public OperationResultCodeEnum _code;
    }

    public class FileLogger
    {
        private readonly string _path;

        public FileLogger(string path)
        {
            _path = path;
        }

        /// <summary>Appends a line to the log file, which the first line creates.</summary>
        public void Log(string line)
        {
            File.AppendAllText(_path, line + Environment.NewLine);
        }
    }

    public static class PlatformUtilities
    {
        /// <summary>The folder chosen, or null when the dialog is cancelled.</summary>
        public static string BrowseForFolder(string title, bool showNewFolderButton, IntPtr owner)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = title;
                dialog.ShowNewFolderButton = showNewFolderButton;
                return dialog.ShowDialog(new OwnerWindow(owner)) == DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        private class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
