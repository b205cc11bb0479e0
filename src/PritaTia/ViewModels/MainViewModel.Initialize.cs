/*
 * Runs two asynchronous flows of the main view model: a confirmed call that reports the current
 * session and shows its outcome, and a one-time startup. Startup resets state off the UI thread
 * and, if there is no access token, removes stored credentials and stops. Otherwise it fills the
 * UI from the authentication service, runs three preparation steps in parallel, then checks
 * updates, refreshes tickets, wires services and starts the inactivity timer.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;
using PritaTia.Models;
using System.Threading.Tasks;
using System.Text.Json;
using Microsoft.Win32;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private async Task SelectBinAsync(ProcessingResult result) 
        {
            var fileName = result.FileName;
            var prompt = "Do you want to select a BIN file? " + fileName;

            // The session report runs only on confirmation, but declining still reaches the flag
            // clearing and result handling below.
            var confirm = await dialogService.ShowConfirmationAsync("Open File Dialog", prompt);
            if (confirm)
            {
                try
                {
                    IsLoading = true;
                    var (success, errorText) = await authenticationService.ReportCurrentSessionAsync();
                    // Cleared before the dialog so the loading state does not stay on while the
                    // message waits.
                    IsLoading = false;

                    if(success)
                    {
                        await dialogService.ShowMessageAsync("Success", "Operation completed successfully.", Services.MessageType.Success);
                    }
                    else
                    {
                        await dialogService.ShowMessageAsync("Error", errorText ?? "Operation Failed or Cancelled.", Services.MessageType.Error);
                    }
                }
                catch
                {
                    // Any exception from the report lands here and is shown as a warning, so
                    // loading is reset again.
                    IsLoading = false;
                    await dialogService.ShowMessageAsync("Error", "An unexpected error occurred.", Services.MessageType.Warning);
                }
            }

            // Runs whether or not the user confirmed; with no current result, only the null is
            // passed on.
            CurrentProcessingResult?.ClearFlags();
            HandleProcessingResult(CurrentProcessingResult);
        }

        public async Task InitializeAsync()
        {
            // The flag is set before any await, so a second call during startup returns at once.
            if (isInitialized) return;

            isInitialized = true;
            IsLoading = true;

            try
            {
                await Task.Run(ResetState);

                if (authenticationService.AccessToken == null)
                {
                    PritaTia.Helpers.CredentialsHelper.RemoveCredentials();
                    return;
                }

                StatusText = authenticationService.CurrentUser?.Login ?? string.Empty;
                Title = authenticationService.ResellerName;
                FilterBrands(ModuleSearchText);
                dialogService.Header = authenticationService.ResellerName;
                ApplyPrimaryColorStyle();
                UpdateWindowTitle();

                var userInfoTask = Task.Run(() => ApplyCurrentUser());
                var filtersTask = Task.Run(() => ClearDtcSearch());
                var resultTask = Task.Run(BuildProcessingResult);

                // If any task faults, the exception propagates and the remaining steps are
                // skipped, though finally still clears loading.
                await Task.WhenAll(resultTask, userInfoTask, filtersTask);

                await CheckModuleUpdates();
                await RefreshTicketsAsync();

                WireServices();
                StartInactivityTimer();
                HandleProcessingResult(CurrentProcessingResult);
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
