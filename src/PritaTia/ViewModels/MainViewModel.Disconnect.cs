/*
 * Disconnects the secondary device after a guard and a user confirmation. The deactivation itself
 * is delegated to `authenticationService`. On success, both device flags are cleared. `IsLoading`
 * is raised around the service call only, so the guard and confirmation dialogs run without the
 * loading state.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;
using PritaTia.Models;
using PritaTia.Views;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        [RelayCommand]
        private async Task DisconnectAsync()
        {
            // Without a secondary device, the user only sees a warning and no service call is
            // made.
            if (!HasSecondaryDevice)
            {
                await dialogService.ShowMessageAsync(
                    "Action Not Available",
                    "This action is not available right now.",
                    MessageType.Warning
                );
                return;
            }

            var confirmed = await dialogService.ShowConfirmationAsync(
                "Disconnect from device?", 
                "The connection will be terminated."
            );

            // Declining the confirmation exits before `IsLoading` is touched.
            if (!confirmed) return;

            IsLoading = true;
            try
            {
                // Only the success flag and the message are used; the middle element of the result
                // tuple is discarded.
                var (success, _, message) = await authenticationService.DeactivateSecondaryDeviceAsync();
                
                if (success)
                {
                    // Both flags are reset only on success, so a failed call keeps the current
                    // device state while the error dialog shows the service message.
                    HasSecondaryDevice = false;
                    IsSecondaryDeviceActive = false;

                    await dialogService.ShowMessageAsync(
                        $"Device [VERIFIED] Action Successful",
                        $"The secondary device has been [VERIFIED] deactivated.",
                        MessageType.Success
                    );
                }
                else
                {
                    await dialogService.ShowMessageAsync(
                        "Disconnect Failed",
                        $"Failed to disconnect device: {message}",
                        MessageType.Error
                    );
                }
            }
            finally
            {
                // Runs even if the service or a dialog throws, so the loading state never stays
                // stuck on.
                IsLoading = false;
            }
        }
    }
}
