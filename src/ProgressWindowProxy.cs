using System.Windows;
using System.Windows.Threading;
using TallerexMIMEEngineCommon;


namespace OSTExctactorProApp
{
    /// <summary>
    /// Relays the engine's export progress to the main window's export panel. The engine calls it
    /// from the export thread, so every update is queued on the window's Dispatcher. The message
    /// and title calls have no element to show them and stay empty.
    /// </summary>
    public class ProgressWindowProxy : IProgressPresenterRef
    {
        private MainWindow _progressStatusWindow;

        public ProgressWindowProxy(MainWindow progressStatusWindow)
        {
            _progressStatusWindow = progressStatusWindow;

            // Made on the export thread, so the Cancel button is hooked on the window's thread.
            _progressStatusWindow.Dispatcher.BeginInvoke(new NoArgDelegate(() =>
                _progressStatusWindow._cancelButton.Click += _cancelButton_Click));
        }

        public bool Canceled { get; set; }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            _progressStatusWindow._cancelButton.IsEnabled = false;
            Canceled = true;
        }

        public void SetCurrentTotal(long val)
        {
            _progressStatusWindow.Dispatcher.BeginInvoke(new NoArgDelegate(() =>
            {
                _progressStatusWindow._currentProgress.Value = 0;
                _progressStatusWindow._currentProgress.Maximum = val;
            }));
        }

        public void SetOverallTotal(long val)
        {
            _progressStatusWindow.Dispatcher.BeginInvoke(new NoArgDelegate(() =>
            {
                _progressStatusWindow._overallProgress.Value = 0;
                _progressStatusWindow._overallProgress.Maximum = val;
            }));
        }

        public void IncrementCurrentBy(long val)
        {
            _progressStatusWindow.Dispatcher.BeginInvoke(new NoArgDelegate(() =>
            {
                _progressStatusWindow._currentProgress.Value += val;
                _progressStatusWindow._overallProgress.Value += val;
            }));
        }

        public void SetCurrentProgressLabel(string val)
        {
            _progressStatusWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new StringArgDelegate(arg =>
                _progressStatusWindow._currentLabel.Text = arg
                ), val);
        }

        public void SetOverAllFoldersLabel(string val)
        {
            _progressStatusWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new StringArgDelegate(arg =>
                _progressStatusWindow._itemDetails.Text = arg
                ), val);
        }

        public void SetProgressMessage(string val)
        {
        }

        public void SetTitle(string val)
        {
        }

        public void BeginProgress()
        {
        }

        public void EndProgress()
        {
            // The export is over: this proxy no longer answers the Cancel button.
            _progressStatusWindow.Dispatcher.BeginInvoke(new NoArgDelegate(() =>
                _progressStatusWindow._cancelButton.Click -= _cancelButton_Click));
        }
    }
}
