/*
 * Main window: the user picks an OST file, loads its folder tree into _FolderView with a
 * LoadingProgressProxy, then exports the selected folders to a chosen folder. The export runs
 * DoExport on a separate STA thread. That thread queues every UI change back through the
 * Dispatcher and finally queues the panel reset and the report. _exportProgressProxy is shared
 * across threads: while it is non-null an export is running, and the Closing and Escape handlers
 * set its Canceled flag. In ModeDebug the registration panel and a trial notice are shown, and
 * each folder counts at most 10 units toward the progress total.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Windows.Interop;
using Microsoft.Win32;
using TallerexMIMEEngineCommon;

namespace OSTExctactorProApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Assigned when an export starts and set back to null by DoExport when it finishes.
        /// </summary>
        private Thread _exportThread;
        private string _outputDirectoryPath;
        /// <summary>
        /// Built by DoExport for each run, handed to the FileLogger and shown in the report.
        /// </summary>
        private string _extendedlogFilePath;
        /// <summary>
        /// Non-null only between DoExport creating it and DoExport clearing it. It is read from the
        /// UI thread.
        /// </summary>
        private ProgressWindowProxy _exportProgressProxy;
        /// <summary>
        /// Written by DoExport and read by ShowReport after the export finishes.
        /// </summary>
        private CopyResultRef _exportResults;

        private List<IAssetFolderRef> _foldersToExport;

        /// <summary>
        /// Set when the user confirms closing during an export; ShowReport then sets no outcome
        /// message.
        /// </summary>
        public bool ProcessCloseRequest { get; private set; }

        public MainWindow()
        {
            InitializeComponent();
            _FolderView._ownerWindow = this;

            this.KeyDown += new KeyEventHandler(MainWindow_KeyDown);

            // Puts the window in its idle state: settings usable, export progress hidden.
            HideProgressPanel();

            // Hide the registration UI when not running in trial mode
            if (!((OLMFEApp)(Application.Current)).ModeDebug)
            {
                DisableDebugUI();
            }
        }

        void SupportLinkMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://www.mailtool.example/support/");
        }

        void AboutMouseDown(object sender, MouseButtonEventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.Owner = this;
            aboutWindow.ShowDialog();
        }

        void HelpLinkMouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        void PurchaseLinkMouseDown(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://www.mailtool.example/purchase-now/");
        }

        void RegisterLicenseLinkMouseDown(object sender, MouseButtonEventArgs e)
        {
            LicenseWindow registerWnd = new LicenseWindow();
            // Subscribed before ShowDialog, because the dialog raises the event before it closes
            // and ShowDialog blocks until then.
            registerWnd.PostLicenseRegistered += new EventHandler(licenseWnd_PostLicenseRegistered);
            registerWnd.Owner = this;
            registerWnd.ShowDialog();
        }

        void licenseWnd_PostLicenseRegistered(object sender, EventArgs e)
        {
            // Reset mode to release mode (unlimited)
            ((OLMFEApp)(Application.Current)).ModeDebug = false;

            // Hides the registration panel at once, without a restart.
            DisableDebugUI();
        }

        private void BrowseButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "OST File|*.ost";
            openFileDlg.Multiselect = false;

            var result = openFileDlg.ShowDialog(this);

            // ShowDialog returns null or false when the dialog is dismissed, and then nothing is
            // loaded.
            if (result.HasValue && result.Value == true)
            {
                _OSTFilePath.Text = openFileDlg.FileName;
				LoadingProgressProxy progressProxy = new LoadingProgressProxy(this);
                this._FolderView.LoadView(progressProxy, openFileDlg.FileName); 
            }
        }

        private void _FolderView_NotifyOwnerPreloadOSTEvent(object sender, EventArgs e)
        {
            // Locks file selection and the tree while the folder view loads; the Postload handler
            // undoes each change.
            _OpenOSTFilePanel.IsEnabled = false;
            _LoadingProgressPanel.Visibility = Visibility.Visible;
            _FolderView.IsEnabled = false;
        }

        void _FolderView_NotifyOwnerPostloadOSTEvent(object sender, EventArgs e)
        {
            _OpenOSTFilePanel.IsEnabled = true;
            _LoadingProgressPanel.Visibility = Visibility.Hidden;
            _FolderView.IsEnabled = true;

        }

        private void ShowProgressPanel()
        {
            _OpenOSTFilePanel.IsEnabled = false;
            _FolderView.IsEnabled = false;
            _cancelButton.IsEnabled = true;
            _ExportSettingsPanel.IsEnabled = false;
            _ExportButton.IsEnabled = false;
            _ExportProgressPanel.Visibility = Visibility.Visible;
        }

        private void ShowReport()
        {
            ReportWindow reportWnd = new ReportWindow();

            reportWnd.Owner = this;
            reportWnd._LogFileLabel.Text = _extendedlogFilePath;

            // Cancelled runs get a partial-success message, succeeded runs a success message, and
            // any other result code a failure message. When a close request is set, the report
            // still opens but with no message.
            if (_exportResults._code == OperationResultCodeEnum.Canceled)
            {
                if (!ProcessCloseRequest)
                {
                    reportWnd.SetPartialSuccess("Export process canceled !\nPlease open log file for details.");
                }
            }
            else if (_exportResults._code == OperationResultCodeEnum.Succeeded && !ProcessCloseRequest)
            {
                reportWnd.SetSuccess("Export process completed successfully !\nPlease open log file for details.");
            }
            else if (!this.ProcessCloseRequest)
            {
                reportWnd.SetFailure("Error occurred while exporting your PST file.\nPlease open log file for details.");
            }

            reportWnd.ShowDialog();
        }

        private void HideProgressPanel()
        {
            _OpenOSTFilePanel.IsEnabled = true;
            _FolderView.IsEnabled = true;
            _ExportSettingsPanel.IsEnabled = true;
            _ExportSettingsPanel.Visibility = Visibility.Visible;
            _ExportProgressPanel.Visibility = Visibility.Hidden;
            _ExportButton.IsEnabled = true;

            this._FolderView._folderTreeView.Opacity = 1;
        }

        private void DoExport()
        {
            // DoExport runs off the UI thread, so panel changes are queued rather than called
            // directly.
            this.Dispatcher.BeginInvoke(new NoArgDelegate(this.ShowProgressPanel));

            // Dots replace the time separators because colons are not allowed in Windows file
            // names.
            string formattedDate = DateTime.Now.ToString("dd-MMMM-yy hh.mm.ss tt");
            _extendedlogFilePath = _outputDirectoryPath + "\\OST Extractor Pro Log - " + formattedDate + ".txt";

            // Calculate total export progress overall total
            long _overallTotal = 0;

            _exportProgressProxy = new ProgressWindowProxy(this);

            foreach (IAssetFolderRef af in _foldersToExport)
            {
                // Example in ModeDebug: folders with 25 and 4 units give a total of 10 + 4 = 14.
                if ((((OLMFEApp)Application.Current).ModeDebug) && af.GetTotalUnits() > 10)
                {
                    _overallTotal += 10;
                }
                else
                {
                    _overallTotal += af.GetTotalUnits();
                }
            }

            _exportProgressProxy.SetOverallTotal(_overallTotal);


            // Do export
            _exportResults = OSTExportAgentHelperRef.DoExport(_foldersToExport, _outputDirectoryPath, 0, _exportProgressProxy,
                _exportProgressProxy, new FileLogger(_extendedlogFilePath));


            // Reset variables.. job is done
            _exportThread = null;

            // Queued in this order, so the panel resets before the modal report opens.
            this.Dispatcher.BeginInvoke(new NoArgDelegate(this.HideProgressPanel));
            this.Dispatcher.BeginInvoke(new NoArgDelegate(this.ShowReport));

            // Cleared last, so Escape and the Closing prompt still treat the export as running
            // until the report is queued.
            _exportProgressProxy = null;
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            // The export thread may clear the field while the dialog is open, so a copy is kept.
            ProgressWindowProxy exportProgressProxy = _exportProgressProxy;
            // A local copy is tested, so a null check and a later use of the field cannot see
            // different values.
            if (exportProgressProxy != null)
            {
                if (MessageBox.Show("Do you want to abort Export process and close OST Extractor Pro ?", "OST Extractor Pro Alert", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Set before cancelling so the report for this run shows no outcome message.
                    ProcessCloseRequest = true;
                    exportProgressProxy.Canceled = true;
                }
            }
        }

        internal void DisableDebugUI()
        {
            _RegistrationPanel.Visibility = Visibility.Collapsed;
        }

        private void ExportButtonClick(object sender, RoutedEventArgs e)
        {

            // A new list is built on each click, so later selection changes do not affect a
            // running export.
            _foldersToExport = new List<IAssetFolderRef>();

            // Once export button is clicked pass the selected folders
            foreach (IAssetFolderRef folder in _FolderView.SelectedItems)
            {
                _foldersToExport.Add(folder);
            }

            // The trial notice is modal and comes before the folder prompt.
            if (((OLMFEApp)(Application.Current)).ModeDebug)
            {
                TrialNotificationWindow trialNotify = new TrialNotificationWindow();
                trialNotify.Owner = this;
                trialNotify.ShowDialog();
            }

            // Reset so a cancelled or invalid folder choice leaves no output path from an earlier
            // run.
            _outputDirectoryPath = string.Empty;

            var hwnd = new WindowInteropHelper(this);
            // The window handle makes the folder dialog owned by this window.
            string filePath = PlatformUtilities.BrowseForFolder("Select output folder", true, hwnd.Handle);

            // A null, empty or missing folder starts no export.
            if ((filePath != null) && (filePath.Length > 0) && Directory.Exists(filePath))
            {
                _outputDirectoryPath = filePath;

                _exportThread = new Thread(new ThreadStart(DoExport));
                _exportThread.Priority = ThreadPriority.Normal;
                // The apartment state must be set before Start; SetApartmentState throws once the
                // thread has started.
                _exportThread.SetApartmentState(ApartmentState.STA);
                _exportThread.Start();
            }
        }

        void MainWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape acts only while an export is running.
            if ((e.Key == Key.Escape) && (_exportProgressProxy != null))
            {
                // Disabling the button prevents a second cancel request from the button.
                _cancelButton.IsEnabled = false;
                _exportProgressProxy.Canceled = true;
            }
        }

        /// <summary>
        /// A hover highlight that sets a new brush on each enter and leave.
        /// </summary>
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = new SolidColorBrush(System.Windows.Media.Colors.White);
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
        }
    }
}
