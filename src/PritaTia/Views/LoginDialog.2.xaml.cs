using System.Windows;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;
using PritaTia.Features.Authentication.Services;
using PritaTia.ViewModels;

namespace PritaTia.Views
{
    public partial class LoginDialog : Window
    {
        // Exposed for main view to evaluate without requiring viewmodel binding inside xaml
        public LoginDialogResult? Result { get; private set; }

        public LoginDialog()
        {
            InitializeComponent();
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult only works for a window shown with ShowDialog; Result stays
            // null on this path.
            this.DialogResult = false;
            this.Close();
        }
    }
}
