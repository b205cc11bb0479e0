using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;
using MaterialDesignThemes.Wpf;
using PritaTia.Services;
using PritaTia.Features.Authentication.Services;
using PritaTia.ViewModels;

namespace PritaTia.Views
{
    public partial class LoginDialog : UserControl
    {
        // Exposed for main view to evaluate without requiring viewmodel binding inside xaml
        public LoginDialogResult? Result { get; private set; }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // The dialog lives in the window's DialogHost: closing it with null means cancelled, and
            // Result stays null on this path.
            DialogHost.CloseDialogCommand.Execute(null, this);
        }
    }
}
