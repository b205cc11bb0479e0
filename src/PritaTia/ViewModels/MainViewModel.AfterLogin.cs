/*
 * Rebuilds the main view model after a sign-in and handles a session refresh.
 * InitializeAfterLoginAsync first works out whether the same login is returning and whether
 * pending changes exist. It then resets state, applies the user to the UI and creates an empty
 * processing result. It checks modules and, for a returning user, reapplies the saved load state,
 * then refreshes tickets and starts services and the inactivity timer. IsLoading stays true for
 * the whole rebuild and is cleared in a finally block. RefreshSessionAsync refreshes
 * authentication and then clears the result flags, asks the user to sign in again, or shows an
 * error dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using WinForms = System.Windows.Forms;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private async Task InitializeAfterLoginAsync(bool fileIsBeingReplaced)
        {
            // The login comparison ignores case and needs a stored previous login, so a null or
            // empty lastLogin counts as a first sign-in and nothing is restored.
            var sameUserAsBefore = !string.IsNullOrEmpty(lastLogin) && string.Equals(lastLogin, authenticationService.CurrentUser?.Login, StringComparison.OrdinalIgnoreCase);
            // The load state is taken before the reset below, so it reflects what was on screen
            // before this sign-in.
            var restoredState = sameUserAsBefore ? CreateLoadState() : null;
            // True only when a returning user has pending changes and the file is not being
            // replaced; for example, same login, HasPendingChanges true and fileIsBeingReplaced
            // false gives true.
            var needsReload = sameUserAsBefore && HasPendingChanges && !fileIsBeingReplaced;
            IsLoading = true;
            try
            {
                ResetState();
                StatusText = authenticationService.CurrentUser?.Login ?? string.Empty;
                Title = authenticationService.ResellerName;
                dialogService.Header = CompanyName;
                ApplyPrimaryColorStyle();
                UpdateWindowTitle();
                // Both calls run on the thread pool but are awaited in turn, so the DTC search is
                // cleared only after the user has been applied.
                await Task.Run(() => ApplyCurrentUser());
                await Task.Run(() => ClearDtcSearch());

                var user = authenticationService.CurrentUser;
                // The fresh result has no flags and empty lists, and the user id is an empty
                // string when no user is signed in.
                CurrentProcessingResult = new PritaTia.Models.ProcessingResult
                {
                    UserId = user?.Id.ToString() ?? string.Empty,
                    ProcFlags = ProcessingFlags.None,
                    Messages = new List<string>(),
                    LstDtcs = new List<string>(),
                    LstDtcsSelected = new List<bool>()
                };

                HandleProcessingResult(CurrentProcessingResult);

                await CheckModuleUpdates();
                IsModulePanelExpanded = true;

                // The saved state is applied only for a returning user, after the module check has
                // finished.
                if (restoredState != null)
                {
                    ApplyLoadState(restoredState);
                }

                await RefreshTicketsAsync();
                WireServices();
                StartInactivityTimer();
                IsVisible = true;
                ApplyBaseTheme(IsDarkTheme);
                // These properties are computed and have no backing fields, so their change
                // notifications are raised by hand once user data is loaded.
                OnPropertyChanged(nameof(IsStandardSubscription));
                OnPropertyChanged(nameof(IsPremiumSubscription));
                OnPropertyChanged(nameof(IsPremiumHpPlusSubscription));
                OnPropertyChanged(nameof(HasTickets));
                OnPropertyChanged(nameof(HasUnreadTickets));
                var changedProperty = (string)(ConstantText)309;
                Module1.FormatMessage(ref changedProperty, new object[] { 10021, "慇Ưڷ", 4558 });
                OnPropertyChanged(changedProperty);
                changedProperty = (string)(ConstantText)315;
                Module1.FormatMessage(ref changedProperty, new object[] { 7614, "ƽᏮ", 460, 20335, false, 3063 });
                OnPropertyChanged(changedProperty);
            }
            finally
            {
                // The loading flag is cleared even if a step throws, but the exception then skips
                // the lastLogin update and the reload prompt below.
                IsLoading = false;
            }

            // lastLogin is stored only after initialization succeeds, so the next sign-in is
            // compared against this user.
            lastLogin = authenticationService.CurrentUser?.Login;
            if (needsReload)
            {
                // A minimized window does not get the message now; isActivationPending records
                // that it is still owed.
                if (!IsMainWindowMinimized())
                {
                    await ShowInfoMessageAsync();
                }
                else
                {
                    isActivationPending = true;
                }
            }
        }

        private async Task RefreshSessionAsync()
        {
            IsLoading = true;
            var (refreshed, error) = await authenticationService.RefreshAsync();
            IsLoading = false;
            // On success the flags are cleared and the same result goes through the handler again,
            // even when CurrentProcessingResult is null.
            if (refreshed)
            {
                CurrentProcessingResult?.ClearFlags();
                HandleProcessingResult(CurrentProcessingResult);
                return;
            }
            // Only an error containing the marker text leads to a new sign-in. Other errors and a
            // null error fall through to the dialog, and a null error appends nothing to the
            // message.
            if (error != null)
            {
                var marker = (string)(ConstantText)233;
                Module1.FormatMessage(ref marker, new object[] { 5563, '\u0FB1', 8410, 8799, 3377 });
                if (error.Contains(marker, StringComparison.OrdinalIgnoreCase))
                {
                    await SignInAgainAsync(error, true);
                    return;
                }
            }
            var title = (string)(ConstantText)237;
            Module1.FormatMessage(ref title, new object[] { '\u018F', false, '\u55A1' });
            var message = (string)(ConstantText)240;
            Module1.FormatMessage(ref message, new object[] { 3912, false, 11678, '\u20B8' });
            await dialogService.ShowMessageAsync(title, message + error, MessageType.Error);
        }
    }
}
