/*
 * Feeds loading progress from the folder view's load into MainWindow's loading panel through the
 * IProgressPresenterRef callbacks. Only SetProgressMessage and SetTitle have effect. Each queues a
 * text update onto the window's dispatcher with BeginInvoke, so callers on another thread need not
 * wait for the UI. The counter, label and begin/end callbacks accept their values and discard
 * them.
 */
using System.Windows;
using System.Windows.Threading;
using TallerexMIMEEngineCommon;


namespace OSTExctactorProApp
{
    public class LoadingProgressProxy : IProgressPresenterRef
    {
        private MainWindow _progressStatusWindow;

        public LoadingProgressProxy(MainWindow progressStatusWindow)
        {
            _progressStatusWindow = progressStatusWindow;
        }

        public bool Canceled { get; set; }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Canceled = true;
        }

        /// <summary>
        /// Totals, increments and labels are ignored, so no progress bar moves during loading.
        /// </summary>
        public void SetCurrentTotal(long val)
        {
        }
        public void SetOverallTotal(long val) { 
        }

        public void IncrementCurrentBy(long val)
        {
        }

        public void SetCurrentProgressLabel(string val)
        {
        }
        public void SetOverAllFoldersLabel(string val)
        {
        }

        public void SetProgressMessage(string val)
        {
            // The text is passed as the delegate argument and applied later on the UI thread.
            // Updates queued at the same priority run in the order they were sent.
            _progressStatusWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new StringArgDelegate(arg =>
                _progressStatusWindow._loadingStatusMessage.Text = arg
                ), val);
        }

        public void SetTitle(string val)
        {
            // A title value is shown on a second line under a fixed prefix line.
            _progressStatusWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new StringArgDelegate(arg =>
                _progressStatusWindow._loadingTitle.Text = "Loading Data From:\n" + arg
                ), val);
        }


        public void BeginProgress()
        {
        }

        public void EndProgress()
        {
        }
    }
}
