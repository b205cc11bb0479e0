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
            var fileName = PassThrough(result.GetFileName());
            var prompt = "Do you want to select a BIN file? " + fileName;

            var confirm = await dialogService.ShowConfirmationAsync("Open File Dialog", prompt);
            if (confirm)
            {
                try
                {
                    IsLoading = true;
                    var (success, errorText) = await authenticationService.ReportCurrentSessionAsync();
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
                    IsLoading = false;
                    await dialogService.ShowMessageAsync("Error", "An unexpected error occurred.", Services.MessageType.Warning);
                }
            }

            CurrentProcessingResult?.ClearFlags();
            OnProcessingCompleted(CurrentProcessingResult);
        }

        public async Task InitializeAsync()
        {
            if (isInitialized) return;

            isInitialized = true;
            SetInitialized(true);

            try
            {
                await TaskRunner.Run(RefreshUserState);

                if (!await ValidateSessionAsync())
                {
                    SessionHelper.ClearSession();
                    return;
                }

                CurrentTicket = authenticationService.GetCurrentSession()?.GetTicket();
                ApplySessionInfo(authenticationService.GetSessionInfo());
                ApplyModules(authenticationService.GetModules());
                dialogService.ApplyVersionInfo(GetResellerStyle());
                ApplyResellerColor();
                SetWindowTitle();

                var userInfoTask = TaskRunner.Run(() => LoadUserInfo());
                var filtersTask = TaskRunner.Run(() => ResetFilters());
                var resultTask = TaskRunner.Run(BuildProcessingResult);

                await Task.WhenAll(resultTask, userInfoTask, filtersTask);

                await LoadModulesAsync();
                await RefreshTicketsAsync();

                WireServices();
                StartInactivityTimer();
                OnProcessingCompleted(GetProcessingResult());
            }
            finally
            {
                SetInitialized(false);
            }
        }
    }
}
