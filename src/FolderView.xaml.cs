/*
 * Loads a mailbox's folders on a thread-pool thread and shows them as a fully expanded tree, with
 * a check box heading each node and the folder stored in the box's Tag. LoadView raises the
 * preload event and starts the load. When the load ends, ShowFolders runs on the UI thread through
 * the Dispatcher, rebuilds the tree and raises the postload event, whether or not loading failed.
 * Every check box is also kept in a flat list, so SelectedItems finds ticked folders at any depth
 * without walking the tree.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using TallerexMIMEEngineCommon;

namespace OSTExctactorProApp
{
    /// <summary>
    /// Shows the folders of the loaded file as a tree, with a check box on each folder.
    /// </summary>
    public partial class FolderView : UserControl
    {
        /// <summary>
        /// Used as the owner of the message box that reports a failed load.
        /// </summary>
        internal Window _ownerWindow;

        /// <summary>
        /// Holds one entry per folder in the tree, in the order AddFolder made them; each
        /// ShowFolders clears and refills it.
        /// </summary>
        private List<CheckBox> _folderCheckBoxes = new List<CheckBox>();

        public event EventHandler NotifyOwnerPreloadOSTEvent;
        public event EventHandler NotifyOwnerPostloadOSTEvent;

        public FolderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The folders whose check box is ticked.
        /// </summary>
        public List<IAssetFolderRef> SelectedItems
        {
            get
            {
                List<IAssetFolderRef> selected = new List<IAssetFolderRef>();
                foreach (CheckBox folderCheckBox in _folderCheckBoxes)
                {
                    // IsChecked is a nullable bool, so only a ticked box passes, not an unticked
                    // or indeterminate one.
                    if (folderCheckBox.IsChecked == true)
                    {
                        selected.Add((IAssetFolderRef)folderCheckBox.Tag);
                    }
                }
                return selected;
            }
        }

        public void LoadView(IProgressPresenterRef progress, string filePath)
        {
            if (NotifyOwnerPreloadOSTEvent != null)
            {
                NotifyOwnerPreloadOSTEvent(this, EventArgs.Empty);
            }
            progress.SetTitle(filePath);

            // The file is read off the UI thread; the tree is filled back on it.
            ThreadPool.QueueUserWorkItem(state =>
            {
                List<IAssetFolderRef> folders = null;
                string error = null;
                try
                {
                    // An exception on the pool thread would be lost, so its message is carried
                    // back to the UI thread instead; folders stays null on failure, and
                    // ShowFolders uses that to tell failure from success.
                    folders = OSTExportAgentHelperRef.LoadFolders(filePath, progress);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }

                this.Dispatcher.BeginInvoke(new NoArgDelegate(() => ShowFolders(folders, error)));
            });
        }

        private void ShowFolders(List<IAssetFolderRef> folders, string error)
        {
            // Both the tree and the list are cleared, so a second load replaces the first rather
            // than adding to it.
            _folderTreeView.Items.Clear();
            _folderCheckBoxes.Clear();

            if (folders != null)
            {
                foreach (IAssetFolderRef folder in folders)
                {
                    AddFolder(_folderTreeView.Items, folder);
                }
            }
            else
            {
                MessageBox.Show(_ownerWindow, "Error occurred while loading your OST file.\n" + error, "OST Extractor Pro Alert");
            }

            if (NotifyOwnerPostloadOSTEvent != null)
            {
                NotifyOwnerPostloadOSTEvent(this, EventArgs.Empty);
            }
        }

        private void AddFolder(ItemCollection items, IAssetFolderRef folder)
        {
            CheckBox folderCheckBox = new CheckBox();
            folderCheckBox.Content = folder.GetName() + " (" + folder.GetTotalUnits() + ")";
            folderCheckBox.Tag = folder;
            _folderCheckBoxes.Add(folderCheckBox);

            TreeViewItem item = new TreeViewItem();
            item.Header = folderCheckBox;
            item.IsExpanded = true;
            items.Add(item);

            // Recursion puts each subfolder under its parent's item, so a parent's check box
            // always comes before its descendants' in the list.
            foreach (IAssetFolderRef subFolder in folder.GetSubFolders())
            {
                AddFolder(item.Items, subFolder);
            }
        }
    }
}
