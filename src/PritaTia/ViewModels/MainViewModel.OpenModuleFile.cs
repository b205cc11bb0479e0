/*
 * Lets the user pick a file for a selected module and upload it as firmware under the current
 * user's id and the module's method name. The session is refreshed first, and the upload is
 * skipped if it is locked. On success the returned result is stored, handled and confirmed in a
 * dialog; on failure any returned error is reported.
 */
using System;
using System.IO;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.Utils;
using Microsoft.Win32;
using System.Threading.Tasks;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Returns quietly when selectedModule is null or the dialog is cancelled.
        /// </summary>
        private async Task OpenModuleFileAsync(ModuleViewModel selectedModule)
        {
            if (selectedModule != null)
            {
                var openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = $"All files (*.*)|*.*",
                    Title = $"{selectedModule.Ecu} {selectedModule.MethodName}"
                };

                // ShowDialog returns a nullable bool, so only an explicit true proceeds.
                if (openFileDialog.ShowDialog() == true)
                {
                    string filePath = openFileDialog.FileName;

                    try
                    {
                        // If the refreshed session is locked, it returns before reading the file,
                        // without any message.
                        await RefreshSessionAsync();
                        if (IsSessionLocked) return;
                        byte[] fileBytes = File.ReadAllBytes(filePath);

                        // UserId falls back to an empty string when no user is signed in; FileName
                        // drops the directory, so "C:\fw\a.bin" becomes "a.bin".
                        var oParams = new ProcessingResult
                        {
                            UserId = authenticationService.CurrentUser?.Id.ToString() ?? string.Empty,
                            MethodName = selectedModule.MethodName,
                            FileName = Path.GetFileName(filePath),
                            OriFile = fileBytes,
                            ProcFlags = ProcessingFlags.None
                        };

                        ShowStatus("파일 업로드 + 수신_start");

                        var (ok, res, error) = await authenticationService.UploadFirmwareAsync(oParams);
                        ResetLoadingStatus();

                        // ok with a null res is treated as a failure.
                        if (ok && res != null)
                        {
                            CurrentProcessingResult = res;
                            HandleProcessingResult(res);
                            await dialogService.ShowMessageAsync("Success", $"Filename: {res.FileName}", MessageType.Information);
                        }
                        else
                        {
                            // A failure with a null error shows nothing.
                            if (error != null)
                            {
                                await ReportErrorAsync(error, "Login failed:\n" + error);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the refresh, file read, upload or dialogs lands here
                        // with one generic message, and its details are discarded.
                        await dialogService.ShowMessageAsync("Error", "파일을 처리할 수 없습니다.", MessageType.Error);
                    }
                }
            }
        }

    }
}
