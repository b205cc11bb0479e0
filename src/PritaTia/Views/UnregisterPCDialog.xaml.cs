/*
 * Modal prompt for the login and password used to unregister this PC. OK builds Result and returns
 * true; Cancel returns false and leaves Result null.
 */
using System;
using System.Windows;
using PritaTia.Services;
using PritaTia.Features.Authentication.Services;

namespace PritaTia.Views
{
    public partial class UnregisterPCDialog : Window
    {
        public UnregisterPCRequest? Result { get; private set; }

        public UnregisterPCDialog()
        {
            InitializeComponent();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult works only for a window opened with ShowDialog; otherwise WPF
            // throws.
            DialogResult = false;
            Close();
        }

        private void OnOKClick(object sender, RoutedEventArgs e)
        {
            // The login is trimmed, but the password is kept exactly as typed.
            Result = new UnregisterPCRequest
            {
                Login = LoginTextBox.Text.Trim(),
                Password = PasswordBox.Password
            };
            DialogResult = true;
            Close();
        }
    }
}
