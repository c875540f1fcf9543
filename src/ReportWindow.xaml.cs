/*
 * Shows a result dialog whose message is coloured by outcome: green for success, dark orange for
 * partial success and red for failure; OK closes it.
 */
using System.Windows;
using System.Windows.Media;

namespace OSTExctactorProApp
{
    public partial class ReportWindow : Window
    {
        public ReportWindow()
        {
            InitializeComponent();
        }

        public void SetSuccess(string message)
        {
            SetMessage(message, Brushes.Green);
        }

        public void SetPartialSuccess(string message)
        {
            SetMessage(message, Brushes.DarkOrange);
        }

        public void SetFailure(string message)
        {
            SetMessage(message, Brushes.Red);
        }

        /// <summary>
        /// Every outcome setter goes through here, so the text and its colour are always set
        /// together.
        /// </summary>
        private void SetMessage(string message, Brush colour)
        {
            _MessageLabel.Text = message;
            _MessageLabel.Foreground = colour;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
