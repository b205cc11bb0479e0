using System;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Models;
using PritaTia.Services;
using Application = System.Windows.Application;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    public enum SubscriptionType
    {
        Standard,
        Premium,

        PremiumHpPlus
    }

    private async void SubscriptionCheck(ProcessingResult result)
    {
        await Application.Current.Dispatcher.InvokeAsync(() => ApplyProcessingResult(result));

        if (result is not null && !string.IsNullOrEmpty(result.ErrorMessage))
        {
            if (result.ErrorMessage.Contains("FLASH_MAX_TRY_REACHED",
                    StringComparison.OrdinalIgnoreCase))
            {
                await ProcessResultAsync(result);
            }
            else
            {
                await dialogService.ShowMessageAsync(
                    "Processing Error",
                    result.ErrorMessage,
                    MessageType.Info);
            }

            result.ErrorMessage = string.Empty;
        }
    }

    private async Task CheckAndWarnIfReadFileOpen(bool fileIsBeingReplaced = false)
    {
        var (username, password, hasSavedCredentials) = SavedCredentialsStore.Load();
        if (hasSavedCredentials && !string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
        {
            var (success, _) = await authenticationService.ProcessPairAsync(username, password);
            if (success)
            {
                IsProcessing = false;
                await SaveChangesAsync(fileIsBeingReplaced);
                return;
            }
        }

        if (await TryRestoreSessionAsync())
        {
            IsProcessing = false;
            await SaveChangesAsync(fileIsBeingReplaced);
            return;
        }

        RefreshProcessState();
    }

    private async Task RestoreSessionAndSaveAsync()
    {
        if (await TryRestoreSessionAsync())
        {
            IsProcessing = false;
            await SaveChangesAsync(false);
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
        if (dispatcher == null)
            return false;

        // Delegate to the main RetryUntilConditionAsync method on the UI thread
        var operation = await dispatcher.InvokeAsync(() => RetryUntilConditionAsync(attempt));
        return await operation;
    }
}
