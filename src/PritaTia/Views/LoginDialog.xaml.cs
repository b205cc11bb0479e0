/*
 * Fills the login form from stored credentials, then closes the enclosing DialogHost with a result
 * object whose type tells the caller what was chosen: a LoginDialogResult for a normal login with
 * the remember flag, or an UnregisterPCRequest that carries only the credentials.
 */
using System.Windows;
using System.Windows.Controls;
using PritaTia.Helpers;

namespace PritaTia.Views;

/// <summary>
/// Login-Dialog für Material Design DialogHost
/// </summary>
public partial class LoginDialog
{
    public LoginDialog()
    {
        InitializeComponent();
        
        // Gespeicherte Anmeldedaten laden
        var (savedLogin, savedPassword, remember) = CredentialsHelper.LoadCredentials();
        
        if (!string.IsNullOrEmpty(savedLogin))
        {
            LoginBox.Text = savedLogin;
        }
        
        if (!string.IsNullOrEmpty(savedPassword))
        {
            PasswordBox.Password = savedPassword;
        }
        
        // The remember flag is restored even when no login or password was stored.
        RememberMeCheckBox.IsChecked = remember;
    }
    
    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
        // IsChecked is a nullable bool, so an indeterminate checkbox counts as not remembered.
        var result = new LoginDialogResult
        {
            Login = LoginBox.Text,
            Password = PasswordBox.Password,
            RememberMe = RememberMeCheckBox.IsChecked == true
        };
        
        // Passing the result closes the open dialog and hands this object back to the code that
        // showed it.
        MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(result, null);
    }
    
    private void UnregisterPC_Click(object sender, RoutedEventArgs e)
    {
        var result = new UnregisterPCRequest
        {
            Login = LoginBox.Text,
            Password = PasswordBox.Password
        };
        
        MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(result, null);
    }
}
