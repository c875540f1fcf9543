/*
 * Shows a trial notice dialog that closes when its OK button is clicked.
 */
using System.Windows;

namespace OSTExctactorProApp
{
    public partial class TrialNotificationWindow : Window
    {
        public TrialNotificationWindow()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
