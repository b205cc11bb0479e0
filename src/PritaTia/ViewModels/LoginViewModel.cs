/*
 * Login form state. Login and Password drive IsLoginEnabled through property-change notifications.
 * InitializeAsync runs synchronously: a still-valid saved session marks the login successful;
 * otherwise stored credentials, if any, prefill the form and set the company name for API calls.
 */
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;
using PritaTia.Features.Authentication.Services;

namespace PritaTia.ViewModels
{
    public partial class LoginViewModel : ObservableObject
    {
        /// <summary>
        /// The generated Login property also raises a change for IsLoginEnabled, so the button
        /// state follows each keystroke.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsLoginEnabled))]
        private string _login = string.Empty;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsLoginEnabled))]
        private string _password = string.Empty;

        [ObservableProperty]
        private bool _rememberMe;

        [ObservableProperty]
        private bool _isLoggingIn;

        [ObservableProperty]
        private bool _loginSuccessful;

        [ObservableProperty]
        private string? _errorMessage;

        public bool IsLoginEnabled => !string.IsNullOrWhiteSpace(Login) && !string.IsNullOrWhiteSpace(Password);

        public Task InitializeAsync()
        {
            // A valid session leaves the form fields untouched; only LoginSuccessful changes.
            if (TokenManager.IsSessionValid())
            {
                // We'll let View Layer/Code-behind handle the actual dialog closing or just set LoginSuccessful
                LoginSuccessful = true; 
            }
            else
            {
                // With no saved credentials nothing is set, and the form stays empty with
                // RememberMe off.
                if (TokenManager.HasSavedCredentials(out string? savedLogin, out string? savedPassword, out string? savedCompany))
                {
                    Login = savedLogin ?? string.Empty;
                    Password = savedPassword ?? string.Empty;
                    RememberMe = true;
                    HttpApiClient.CurrentCompanyName = savedCompany;
                }
            }
            return Task.CompletedTask;
        }
    }
}
