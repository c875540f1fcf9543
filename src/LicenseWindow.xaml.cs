/*
 * Collects a license key, splits it into a serial and a validation code, and passes both to
 * OSTExportAgentHelperRef.Initialize. On success it confirms, raises PostLicenseRegistered and
 * closes; on any exception it shows an invalid-key message and stays open. The register button is
 * enabled only while the key field holds text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace OSTExctactorProApp
{
    public partial class LicenseWindow : Window
    {
        /// <summary>
        /// Raised once after a successful registration, with this window as sender and null
        /// arguments.
        /// </summary>
        public event EventHandler PostLicenseRegistered;

        public LicenseWindow()
        {
            InitializeComponent();
            _KeyField.Focus();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string key = _KeyField.Text.Trim();
                // The first 22 characters are the serial and the rest is the validation code. A
                // 30-character key gives an 8-character code. A key shorter than 22 characters
                // makes Substring throw, which the catch reports as an invalid key.
                string serial = key.Substring(0, 22);
                string validationCode = key.Substring(22);

                OSTExportAgentHelperRef.Initialize(validationCode, serial);

                MessageBox.Show("Product registered successfully.");

                if (PostLicenseRegistered != null)
                {
                    // Raised before Close, so handlers run while this window is still open.
                    PostLicenseRegistered(this, null);
                }

                Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid License Key! Please copy-paste license key to avoid any typo.");
            }
        }

        private void _KeyField_TextChanged(object sender, TextChangedEventArgs e)
        {
            _RegisterButton.IsEnabled = _KeyField.Text.Length > 0;
        }
    }
}
