/*
 * Shows the About dialog: it displays the running assembly's version number and closes when OK is
 * clicked.
 */
using System.Reflection;
using System.Windows;

namespace OSTExctactorProApp
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            _VersionLabel.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
