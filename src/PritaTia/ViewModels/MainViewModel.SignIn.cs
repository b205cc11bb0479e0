/*
 * Signs the user in and reacts to processing results. SignInAsync tries saved credentials first,
 * then the login dialog, and shuts the application down if both fail. Each successful path unlocks
 * the session and runs InitializeAfterLoginAsync. HandleProcessingResult rebuilds the DTC list on
 * the UI thread, then either starts a new sign-in for one marker text or shows the error message.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Helpers;
using PritaTia.Models;
using PritaTia.Services;
using Application = System.Windows.Application;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// This method is async void, so callers such as SaveFileAsync continue without waiting, and
    /// its dialog can appear after they have moved on.
    /// </summary>
    private async void HandleProcessingResult(ProcessingResult result)
    {
        // The DTC list is rebuilt on the UI dispatcher, and this also runs when result is null.
        await Application.Current.Dispatcher.InvokeAsync(new DtcErrorUpdater { Owner = this, result = result }.RebuildDtcErrors);

        if (result is not null && !string.IsNullOrEmpty(result.ErrorMessage))
        {
            // A case-insensitive match of this marker ends the session through SignInAgainAsync;
            // any other message is only shown.
            if (result.ErrorMessage.Contains("FLASH_MAX_TRY_REACHED",
                    StringComparison.OrdinalIgnoreCase))
            {
                await SignInAgainAsync(result.ErrorMessage, false);
            }
            else
            {
                await dialogService.ShowMessageAsync(
                    "Processing Error",
                    result.ErrorMessage,
                    MessageType.Info);
            }

            // The message is cleared so that passing the same result in again does not repeat the
            // dialog.
            result.ErrorMessage = string.Empty;
        }
    }

    private async Task SignInAsync(bool fileIsBeingReplaced = false)
    {
        var (username, password, hasSavedCredentials) = CredentialsHelper.LoadCredentials();
        // Saved credentials are tried only when the saved flag is set and both the user name and
        // password are non-empty.
        if (hasSavedCredentials && !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
        {
            // A failed silent sign-in falls through to the login dialog rather than ending the
            // application.
            var (success, _) = await authenticationService.ProcessPairAsync(username, password);
            if (success)
            {
                IsSessionLocked = false;
                await InitializeAfterLoginAsync(fileIsBeingReplaced);
                return;
            }
        }

        if (await LoginFlowAsync())
        {
            IsSessionLocked = false;
            await InitializeAfterLoginAsync(fileIsBeingReplaced);
            return;
        }

        // This is reached only when the login dialog also fails.
        App.ShutdownApplication();
    }

    /// <summary>
    /// Unlike SignInAsync, this uses only the dialog and leaves the application running if the
    /// login fails.
    /// </summary>
    private async Task RestoreSessionAndSaveAsync()
    {
        if (await LoginFlowAsync())
        {
            IsSessionLocked = false;
            await InitializeAfterLoginAsync(false);
        }
    }

    private async Task RegisterReaderCommand()
    {
        var accepted = await dialogService.ShowConfirmationAsync(
            "Hardware unregistering",
            "This will unregister your current hardware from our server. When you switch your hardware connection, it will be removed from our server until you reconnect to the new hardware. Would you like to proceed?"
        );

        if (!accepted)
            return;

        // The finally block below resets IsLoading whether the call succeeds, fails or throws.
        IsLoading = true;

        try
        {
            var (success, message) = await authenticationService.UnregisterHardwareAsync();

            if (success)
            {
                await dialogService.ShowMessageAsync(
                    "Hardware unregister",
                    "Successfully disconnected hardware from server. You can reconnect to any hardware after closing the application.",
                    MessageType.Success
                );
                // On success the application shuts down before the finally block runs.
                App.ShutdownApplication();
            }
            else
            {
                await dialogService.ShowMessageAsync(
                    "Hardware Unregister",
                    "Failed to unregister from hardware:\n" + message,
                    MessageType.Error
                );
            }
        }
        finally
        {
            IsLoading = false;
        }
    }

    private async Task<bool> RetryOperationUntilTrueAsync(Func<Task<bool>> attempt)
    {
        var dispatcher = Application.Current?.Dispatcher;
        // With no application dispatcher, no attempt is made and the result is false.
        if (dispatcher == null)
            return false;

        // Delegate to the reconnect prompt on the UI thread
        var operation = await dispatcher.InvokeAsync(() => new ReconnectAttempt { viewModel = this, attempt = attempt }.RunReconnectAsync());
        // InvokeAsync yields the task that RunReconnectAsync started on the UI thread, and this
        // second await waits for its boolean result.
        return await operation;
    }
}
