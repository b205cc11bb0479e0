using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Features.Tickets.Services;
using System.Net.Http.Json;
using PritaTia.Utils;
using System.Windows.Controls;
using Microsoft.Win32;
using PritaTia.Services;
using PritaTia.Views;
using System.Windows.Media.Animation;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
        private string statusLine = string.Empty;

        /// <summary>
        /// Status line of the header: the signed-in login, or the ticket being read.
        /// </summary>
        public string StatusText
        {
            get => statusLine;
            set => SetProperty(ref statusLine, value);
        }

        /// <summary>
        /// Reseller name of the signed-in user, part of the window title.
        /// </summary>
        [ObservableProperty]
        private string title = string.Empty;

        /// <summary>
        /// False until the first sign-in has initialised the screen.
        /// </summary>
        [ObservableProperty]
        private bool isVisible;

        [ObservableProperty]
        private bool isMenuCollapsed;

        [ObservableProperty]
        private Models.TicketItem? selectedTicket;

        private string CompanyName => authenticationService.ResellerName;

        /// <summary>
        /// A file is loaded: a sign-in as the same user asks to open it again.
        /// </summary>
        private bool HasPendingChanges => !string.IsNullOrEmpty(CurrentProcessingResult?.FileName);

        /// <summary>
        /// Runs once the main window has loaded: signs in (silently with saved credentials, else
        /// through the login dialog) and initialises the screen.
        /// </summary>
        public Task RestoreLastStateAsync() => SignInAsync();

        /// <summary>
        /// Opens a file for the module double-clicked in the tree.
        /// </summary>
        public Task LoadModuleDataAsync(ModuleViewModel module) => OpenModuleFileAsync(module);

        [RelayCommand]
        private Task RunFeature(string featureName) => RunFeatureAsync(featureName, featureName == nameof(Models.FeatureExecuteFlags.SendReportExecuted));

        private ModuleLoadState CreateLoadState()
        {
            return new ModuleLoadState(SelectedModule?.MethodName, ModuleSearchText, FilteredBrands.FirstOrDefault(b => b.IsExpanded)?.Brand);
        }

        private void ApplyLoadState(ModuleLoadState state)
        {
            ModuleSearchText = state.SearchText ?? string.Empty;
            SelectModuleByName(state.SelectedMethodName ?? string.Empty);
            foreach (var brand in FilteredBrands)
                brand.IsExpanded = brand.Brand == state.ExpandedBrand;
        }

        /// <summary>
        /// Forgets the module selection and search of the previous session.
        /// </summary>
        private void ResetState()
        {
            SelectedModule = null;
            ModuleSearchText = string.Empty;
        }

        /// <summary>
        /// User, subscription and device fields of the signed-in user. The subscription level is
        /// the highest one whose expiry date is still ahead.
        /// </summary>
        private void ApplyCurrentUser()
        {
            var user = authenticationService.CurrentUser;
            if (user == null)
                return;

            var now = DateTime.Now;
            UserSubscriptionType = user.HpPlusExpirationDate > now ? SubscriptionType.PremiumHpPlus
                : user.PremiumExpirationDate > now ? SubscriptionType.Premium
                : user.SubscriptionExpirationDate > now ? SubscriptionType.Standard
                : SubscriptionType.None;
            SubscriptionExpirationInfo = user.SubscriptionExpirationDate?.ToString("d") ?? SubscriptionExpirationInfo;
            PremiumExpirationInfo = user.PremiumExpirationDate?.ToString("d") ?? PremiumExpirationInfo;
            ClientId = user.Id.ToString();
            ResellerName = authenticationService.ResellerName;
            CurrentDeviceType = authenticationService.CurrentDeviceType;
            HasSecondaryDevice = !string.IsNullOrEmpty(user.SecondaryWindowsSerial);
            IsSecondaryDeviceActive = user.IsSecondaryDeviceActive;
        }

        /// <summary>
        /// Clears the DTC search of the previous session.
        /// </summary>
        private void ClearDtcSearch()
        {
            DtcSearchText = string.Empty;
            DtcSearchResultsSummary = string.Empty;
        }

        /// <summary>
        /// Hands the reseller colour to the dialogs.
        /// </summary>
        private void ApplyPrimaryColorStyle()
        {
            if (!string.IsNullOrEmpty(authenticationService.CurrentUser?.ColorStyle))
                ResellerColorStyle = authenticationService.CurrentUser.ColorStyle;
            dialogService.ResellerColorStyle = ResellerColorStyle;
        }

        private void UpdateWindowTitle()
        {
            if (Application.Current?.MainWindow is Window window)
                window.Title = $"{Title} - {StatusText}";
        }

        private Task ShowInfoMessageAsync()
        {
            return dialogService.ShowMessageAsync(Strings.msgTitleInfo, AppStrings.OpenFileAgain, MessageType.Info);
        }

        /// <summary>
        /// Ends the session after the server refused it (or the user confirmed the inactivity
        /// prompt) and signs in again; fileIsBeingReplaced skips the reopen hint.
        /// </summary>
        private async Task SignInAgainAsync(string message, bool fileIsBeingReplaced)
        {
            isAuthenticationLost = true;
            notificationPoller.Stop();
            inactivityTimer?.Stop();
            IsSessionLocked = true;
            await dialogService.ShowMessageAsync(Strings.msgTitleInfo, message, MessageType.Warning);
            await SignInAsync(fileIsBeingReplaced);
            ClearAuthenticationLost();
        }

        private async Task ReportErrorAsync(string error, string message)
        {
            if (error.Contains(Strings.RefileCapture, StringComparison.OrdinalIgnoreCase))
                await SignInAgainAsync(error, false);
            else
                await dialogService.ShowMessageAsync(Strings.msgTitleError, message, MessageType.Error);
        }
    }
}
