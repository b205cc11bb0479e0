/*
 * Runs one firmware feature named by a `FeatureExecuteFlags` member through
 * `authenticationService.ProcessFirmwareAsync`. On success, the returned result replaces
 * `CurrentProcessingResult`. The dialog shown depends on whether the run was a backup, a report
 * send or a feature whose patch was missing. A missing patch can lead, after confirmation, to a
 * recursive re-run with the current DTC selection.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        #region Commands Implementation

        private async Task RunFeatureAsync(string featureName, bool isSendReportFeature)
        {
            // `Enum.Parse` is case-sensitive and throws if the name is not a member.
            var flag = (FeatureExecuteFlags)Enum.Parse(typeof(FeatureExecuteFlags), featureName);
            var isBackUpFeature = flag == FeatureExecuteFlags.BackUp;
            // Only "Mask" is dropped from a name ending in "DisMask", so a hypothetical
            // "EgrDisMask" is shown as "EgrDis". Other names pass through unchanged.
            var resolvedFeatureName = featureName.EndsWith("DisMask", StringComparison.Ordinal) ? featureName.Substring(0, featureName.Length - 4) : featureName;
            ShowLoadingStatus(isBackUpFeature ? $"{Strings.SelectBackupFolder} {resolvedFeatureName}" : $"{Strings.totalProcessing} {featureName}");
            // The flag is stored on the shared result before the call, since that object is the
            // request sent to the service.
            CurrentProcessingResult.FeaturesExecuted = flag;
            var result = await authenticationService.ProcessFirmwareAsync(CurrentProcessingResult);
            // The loading status is cleared before any branch, so the later dialogs appear without
            // it.
            ClearLoadingStatus();
            var isComplete = result.Item1;
            var processingResult = result.Item2;
            var error = result.Item3;

            // On failure, the stored result is left unchanged. An error mentioning `RefileCapture`
            // sends the user through sign-in again instead of showing an error dialog.
            if (!isComplete || processingResult == null)
            {
                if (error != null && error.Contains(Strings.RefileCapture, StringComparison.OrdinalIgnoreCase))
                {
                    await SignInAgainAsync(error, false);
                }
                else
                {
                    await dialogService.ShowMessageAsync(Strings.msgTitleError, $"{Strings.msgInfoError}{Environment.NewLine}{error}", MessageType.Error);
                }
                return;
            }

            CurrentProcessingResult = processingResult;

            // The bitwise test checks only this run's flag in `PatchNotFound`. Backups and report
            // sends skip this branch.
            if (!isBackUpFeature && !isSendReportFeature && (processingResult.PatchNotFound & flag) != 0)
            {
                CurrentProcessingResult.ErrorMessage = string.Empty;
                HandleProcessingResult(CurrentProcessingResult);
                var dialogSelected = await dialogService.ShowConfirmationAsync(featureName, $"{resolvedFeatureName} {Strings.msgNoPatchFound}. {Strings.MsgAskContinueWithoutPatch} {resolvedFeatureName}");
                // Declining ends here. In either case this call returns before the final
                // `HandleProcessingResult`, having already called it above.
                if (dialogSelected)
                {
                    CurrentProcessingResult.FeaturesExecuted = flag;
                    CurrentProcessingResult.DtcOnlyExecuted = flag;
                    // The selection is snapshotted as one bool per row, in `DtcErrors` order.
                    // `OriFile` is cleared before the re-run.
                    CurrentProcessingResult.LstDtcsSelected = [.. DtcErrors.Select(e => e.IsSelected)];
                    CurrentProcessingResult.OriFile = null;
                    // The re-run uses the same name and can show this dialog again if the patch is
                    // still reported missing.
                    await RunFeatureAsync(featureName, false);
                }
                return;
            } else if (isSendReportFeature)
            {
                if (!string.IsNullOrWhiteSpace(processingResult.ErrorMessage) &&
                    processingResult.ErrorMessage.Contains(Strings.SuccessSendReport, StringComparison.OrdinalIgnoreCase))
                {
                    // A confirmed report send clears the `File` flag, so later handling no longer
                    // sees a loaded file.
                    CurrentProcessingResult.FeaturesFound &= ~FeatureFoundFlags.File;
                    await dialogService.ShowMessageAsync(
                        Strings.msgTitleInfo,
                        processingResult.ErrorMessage,
                        MessageType.Info);
                    CurrentProcessingResult.ErrorMessage = string.Empty;
                } else if (!string.IsNullOrWhiteSpace(processingResult.ErrorMessage))
                {
                    await dialogService.ShowMessageAsync(Strings.msgTitleError, processingResult.ErrorMessage, MessageType.Error);
                    CurrentProcessingResult.ErrorMessage = string.Empty;
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(processingResult.ErrorMessage))
                {
                    // A message containing `RestoreSuccess` is neither shown nor cleared, so it
                    // remains on the result passed to `HandleProcessingResult` below.
                    if (!processingResult.ErrorMessage.Contains(Strings.RestoreSuccess, StringComparison.OrdinalIgnoreCase))
                    {
                        await dialogService.ShowMessageAsync(Strings.msgTitleError, processingResult.ErrorMessage);
                        CurrentProcessingResult.ErrorMessage = string.Empty;
                    }
                }
                else
                {
                    // With no message, the run counts as done; backups get their own text.
                    await dialogService.ShowMessageAsync(
                        Strings.msgTitleInfo,
                        isBackUpFeature ? Strings.msgBackupDone : $"{resolvedFeatureName} {Strings.msgFeatureDone}",
                        MessageType.Info);
                }
            }
            // Reached by every path except the early returns for failure and for a missing patch.
            HandleProcessingResult(CurrentProcessingResult);
        }
        #endregion
    }
}
