/*
 * Saves the processed file. The command checks that the current result is ready to save, sends it
 * with the DTC selection to the authentication service, and writes the returned modified bytes to
 * a path the user picks. The returned result replaces CurrentProcessingResult and goes through
 * HandleProcessingResult, which rebuilds the DTC list and reports any error message from the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Management;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// The toolkit generates SaveFileCommand from this method and drops the Async suffix from
        /// the name.
        /// </summary>
        [RelayCommand]
        private async Task SaveFileAsync()
        {
            // The null test must come first, because HasFlag is called on ProcFlags of the result
            // itself.
            if (CurrentProcessingResult == null || !CurrentProcessingResult.ProcFlags.HasFlag(ProcessingFlags.SaveFileReady))
            {
                await dialogService.ShowMessageAsync("", "", MessageType.Warning);
                return;
            }

            if (!string.IsNullOrEmpty(CurrentProcessingResult.MethodName))
            {
                await authenticationService.SendMethodHeartbeatAsync(CurrentProcessingResult.MethodName);
            }

            // These changes are made to the shared CurrentProcessingResult before the request.
            // FileName gains the feature summary, and LstDtcsSelected holds one flag per DtcErrors
            // row, in list order.
            string featureNames = BuildFeatureSummary(CurrentProcessingResult.Features);
            CurrentProcessingResult.LstDtcsSelected = DtcErrors.Select(dtc => dtc.IsSelected).ToList();
            CurrentProcessingResult.OriFile = null;
            string baseName = CurrentProcessingResult.FileName;
            CurrentProcessingResult.FileName = baseName + featureNames + "";

            IsLoading = true;
            // IsLoading is set around the server call only, not around the dialogs that follow.
            var (success, result, message) = await authenticationService.ExecuteSaveFileAsync(CurrentProcessingResult);
            IsLoading = false;

            if (!success || result == null)
            {
                await dialogService.ShowMessageAsync("", "" + message, MessageType.Error);
                return;
            }

            // The new result becomes current before its bytes are checked, so it stays current
            // even when the error dialog below ends the command.
            CurrentProcessingResult = result;
            HandleProcessingResult(result);

            if (CurrentProcessingResult.ModFile == null || CurrentProcessingResult.ModFile.Length == 0)
            {
                await dialogService.ShowMessageAsync("", "", MessageType.Error);
                return;
            }

            var saveDialog = new SaveFileDialog
            {
                FileName = CurrentProcessingResult.FileName,
                Filter = "",
                Title = ""
            };

            // ShowDialog returns a nullable bool, and both cancel and null end the command without
            // writing.
            if (!saveDialog.ShowDialog().GetValueOrDefault())
            {
                return;
            }

            string filePath = saveDialog.FileName;
            bool saveFailed = false;
            try
            {
                File.WriteAllBytes(filePath, CurrentProcessingResult.ModFile);
                await dialogService.ShowMessageAsync("", "", MessageType.Success);
                CurrentProcessingResult.ClearFlags();
                HandleProcessingResult(CurrentProcessingResult);
                // If this call throws, the file has already been written, but the error dialog
                // still appears and IsFileSaved stays false.
                Process.Start("", "" + filePath);
                IsFileSaved = true;
            }
            catch (Exception)
            {
                saveFailed = true;
            }

            // The flag carries the failure out of the catch block, and the error dialog is awaited
            // here.
            if (saveFailed)
            {
                await dialogService.ShowMessageAsync("", "", MessageType.Error);
            }
        }
    }
}
