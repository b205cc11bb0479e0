/*
 * Provides two support-ticket commands. AskSupportAsync first checks that no ticket is awaiting a
 * reply and that a file is loaded, then asks for a phone number and creates a ticket.
 * CloseTicketAsync asks for confirmation and closes the ticket with the given number. Each command
 * refreshes the ticket list through RefreshTicketsAsync only when the server reports success.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Helpers;
using PritaTia.Services;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// The toolkit generates AskSupportCommand from this method.
        /// </summary>
        [RelayCommand]
        private async Task AskSupportAsync()
        {
            // The awaiting-reply check comes first, so an open ticket blocks a new one even when
            // no file is loaded.
            if (HasTicketsAwaitingReply)
            {
                await dialogService.ShowMessageAsync(
                    string.Format(AppStrings.AlreadyInstanceActive, AppConstants.SupportPhone),
                    AppStrings.Info,
                    MessageType.Info);
                return;
            }

            // A method name or file name made only of whitespace counts as missing.
            if (CurrentProcessingResult == null ||
                string.IsNullOrWhiteSpace(CurrentProcessingResult.MethodName) || 
                string.IsNullOrWhiteSpace(CurrentProcessingResult.FileName))
            {
                await dialogService.ShowMessageAsync(
                    AppStrings.CurrentEcuInfoNotFound,
                    AppStrings.Info,
                    MessageType.Warning);
                return;
            }

            var number = await dialogService.ShowInputAsync(
                AppStrings.AskSupportPrompt,
                $"📞 {AppConstants.SupportPhone}");

            // Cancelling the input or entering only whitespace ends the command without a request.
            if (string.IsNullOrWhiteSpace(number))
                return;

            // The summary is taken before the request, so it describes the file that was current
            // when the ticket was asked for.
            var contextSummary = CurrentProcessingResult.GetContextSummary();

            ShowLoadingStatus(AppStrings.CreatingTicket);

            try
            {
                // The number is trimmed before it is sent.
                var (success, message, error) = await authenticationService.AskSupportAsync(number.Trim());

                // The status is cleared here so the dialog below is shown without it. The finally
                // block clears it again in case the call throws.
                ClearLoadingStatus();

                // A failed creation still shows the context, together with the notice that the
                // request was routed to central support.
                var infoMsg = success
                    ? $"{AppStrings.TicketCreationSuccess}\n\n📋 CONTEXT:\n{contextSummary}"
                    : $"{AppStrings.TicketCreationFail}\n\n{AppStrings.OperationRoutedToCentral}\n\n📋 CONTEXT:\n{contextSummary}";

                // When the service returns no text, the second argument falls back to Success or
                // TransactionNotification.
                await dialogService.ShowMessageAsync(
                    infoMsg,
                    success ? (message ?? AppStrings.Success) : (error ?? AppStrings.TransactionNotification),
                    success ? MessageType.Success : MessageType.Info);

                if (success)
                {
                    IsTicketPanelExpanded = true;
                    await RefreshTicketsAsync();
                }
            }
            finally
            {
                ClearLoadingStatus();
            }
        }

        /// <summary>
        /// The toolkit generates CloseTicketCommand from this method, and the ticket number is its
        /// command parameter.
        /// </summary>
        [RelayCommand]
        private async Task CloseTicketAsync(string number)
        {
            var ok = await dialogService.ShowConfirmationAsync(
                string.Format(AppStrings.CloseConfirm, number),
                AppStrings.ConfirmAction);
            if (!ok) return;

            var (success, error) = await authenticationService.CloseTicketAsync(number);
            // A failure shows only a message and leaves the ticket list as it is.
            if (!success)
            {
                await dialogService.ShowMessageAsync(
                string.Format(AppStrings.TicketCloseFail, number),
                    error ?? AppStrings.Info,
                    MessageType.Info);
                return;
            }

            await dialogService.ShowMessageAsync(
                string.Format(AppStrings.TicketCloseSuccess, number),
                string.Empty,
                MessageType.Success);
            // The list is refreshed only after the user has closed the success dialog.
            await RefreshTicketsAsync();
        }
    }
}
