// Stand-in for the mail engine's entry point; the real engine, which reads OST files, can't be had.
// It reads a stand-in mailbox instead: a UTF-8 text file whose non-empty lines are each one item,
// "Folder/Sub folder<TAB>item text". It has no licence server, so no key registers it and every
// export keeps the trial limit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TallerexMIMEEngineCommon;

namespace OSTExctactorProApp
{
    public static class OSTExportAgentHelperRef
    {
        private const int TrialItemLimit = 10;

        /// <summary>Stands in for the licence check: it refuses every key.</summary>
        public static void Initialize(string validationCode, string serial)
        {
            throw new InvalidOperationException("The stand-in engine has no licence server and accepts no key.");
        }

        /// <summary>The mailbox's top folders, their subfolders nested as the paths say.</summary>
        public static List<IAssetFolderRef> LoadFolders(string filePath, IProgressPresenterRef progress)
        {
            List<IAssetFolderRef> topFolders = new List<IAssetFolderRef>();
            Dictionary<string, AssetFolder> foldersByPath = new Dictionary<string, AssetFolder>();
            string[] lines = File.ReadAllLines(filePath, Encoding.UTF8);

            for (int i = 0; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                {
                    continue;
                }

                int tab = lines[i].IndexOf('\t');
                if (tab < 0)
                {
                    throw new InvalidDataException("Line " + (i + 1) + " of the mailbox has no TAB between folder and item.");
                }

                AssetFolder folder = GetFolder(lines[i].Substring(0, tab), topFolders, foldersByPath, progress);
                folder.Items.Add(lines[i].Substring(tab + 1));
            }

            return topFolders;
        }

        private static AssetFolder GetFolder(string path, List<IAssetFolderRef> topFolders,
            Dictionary<string, AssetFolder> foldersByPath, IProgressPresenterRef progress)
        {
            AssetFolder folder;
            if (foldersByPath.TryGetValue(path, out folder))
            {
                return folder;
            }

            // Parents are made before their subfolders, as needed.
            int slash = path.LastIndexOf('/');
            List<IAssetFolderRef> siblings = slash < 0
                ? topFolders
                : GetFolder(path.Substring(0, slash), topFolders, foldersByPath, progress).SubFolders;

            folder = new AssetFolder(path, path.Substring(slash + 1));
            foldersByPath.Add(path, folder);
            siblings.Add(folder);
            progress.SetProgressMessage(folder.Name);
            return folder;
        }

        /// <summary>
        /// Writes each item of the given folders (not of their subfolders) as a text file under
        /// outputDirectoryPath/folder path/, at most the first 10 of each folder. The first
        /// presenter shows the folder and carries Canceled, the second the folder's items.
        /// </summary>
        public static CopyResultRef DoExport(List<IAssetFolderRef> folders, string outputDirectoryPath, int exportOptions,
            IProgressPresenterRef overallProgress, IProgressPresenterRef currentProgress, FileLogger logger)
        {
            CopyResultRef result = new CopyResultRef { _code = OperationResultCodeEnum.Succeeded };
            overallProgress.BeginProgress();
            try
            {
                foreach (AssetFolder folder in folders)
                {
                    int count = Math.Min(folder.Items.Count, TrialItemLimit);
                    string directory = Path.Combine(outputDirectoryPath, folder.Path.Replace('/', Path.DirectorySeparatorChar));
                    Directory.CreateDirectory(directory);

                    overallProgress.SetOverAllFoldersLabel(folder.Path);
                    currentProgress.SetCurrentTotal(count);
                    if (count < folder.Items.Count)
                    {
                        logger.Log("Trial limit: " + (folder.Items.Count - count) + " items of " + folder.Path + " left out.");
                    }

                    for (int i = 0; i < count; i++)
                    {
                        if (overallProgress.Canceled)
                        {
                            logger.Log("Export canceled.");
                            result._code = OperationResultCodeEnum.Canceled;
                            return result;
                        }

                        currentProgress.SetCurrentProgressLabel("Item " + (i + 1) + " of " + count);
                        File.WriteAllText(Path.Combine(directory, (i + 1) + ".txt"), folder.Items[i], Encoding.UTF8);
                        logger.Log("Exported item " + (i + 1) + " of " + folder.Path + ".");
                        currentProgress.IncrementCurrentBy(1);
                    }
                }
            }
            catch (IOException e)
            {
                logger.Log("Export failed: " + e.Message);
                result._code = OperationResultCodeEnum.Failed;
            }
            finally
            {
                overallProgress.EndProgress();
            }

            return result;
        }

        private class AssetFolder : IAssetFolderRef
        {
            public readonly string Path;
            public readonly string Name;
            public readonly List<string> Items = new List<string>();
            public readonly List<IAssetFolderRef> SubFolders = new List<IAssetFolderRef>();

            public AssetFolder(string path, string name)
            {
                Path = path;
                Name = name;
            }

            public string GetName()
            {
                return Name;
            }

            public long GetTotalUnits()
            {
                return Items.Count;
            }

            public List<IAssetFolderRef> GetSubFolders()
            {
                return SubFolders;
            }
        }
    }
}
