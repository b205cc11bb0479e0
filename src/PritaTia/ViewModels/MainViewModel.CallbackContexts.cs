/*
 * Holds small per-call state objects for toast activation, reconnect prompts and ticket refreshes,
 * each linked to the owning view model, plus two short helpers. Toast activation restores the
 * window and then acts on an argument from the toast. One item type refreshes tickets and opens
 * the matching ticket. Another puts an identifier into the module search. A reconnect shows the
 * dialog service's prompt unless a popup dialog is open, and turns the loading flag off while the
 * prompt is up.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Helpers;
using PritaTia.Models;
using PritaTia.Services;
using System;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Threading.Channels;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// The caller assigns both fields before HandleToastActivationAsync runs; viewModel starts as
    /// null!.
    /// </summary>
    private sealed class ToastActivatedContext
    {
        public MainViewModel viewModel = null!;
        public string arguments = "";

        internal async Task HandleToastActivationAsync()
        {
            viewModel.RestoreMainWindow();
            string itemType = ToastNotificationService.GetArgument(arguments, "-");
            // Item types are compared without regard to case. An unknown type only restores the
            // window.
            if (string.Equals(itemType, "중국어", StringComparison.OrdinalIgnoreCase))
            {
                string number = ToastNotificationService.GetArgument(arguments, "TICKET_NUMBER_ARGUMENT");
                // Tickets are refreshed before the lookup, which matches ticket numbers exactly.
                // When nothing matches, the panels stay expanded and no details open.
                await viewModel.RefreshTicketsAsync();
                viewModel.IsTicketPanelExpanded = true;
                viewModel.IsModulePanelExpanded = true;
                var item = viewModel.Tickets.FirstOrDefault(ticket => string.Equals(ticket.Number, number));
                if (item != null)
                {
                    await viewModel.OpenTicketDetailsAsync(item);
                }
            }
            else if (string.Equals(itemType, "adwsxcagkxptkxgeulilbzarNURO", StringComparison.OrdinalIgnoreCase))
            {
                string identifier = ToastNotificationService.GetArgument(arguments, "chcxidcharhxraherxothduterpiCand");
                
                // A blank identifier is ignored, leaving the panel and the search text as they
                // were.
                if (!string.IsNullOrWhiteSpace(identifier))
                {
                    viewModel.IsModulePanelExpanded = true;
                    viewModel.ModuleSearchText = identifier;
                }
            }
        }
    }

    private sealed class ReconnectAttempt
    {
        public MainViewModel viewModel = null!;
        public Func<Task<bool>> attempt = null!;

        internal async Task<bool> RunReconnectAsync()
        {
            // While the "Popup" dialog is open the result is false and no prompt is shown, so
            // reconnect prompts never stack.
            if (MaterialDesignThemes.Wpf.DialogHost.IsDialogOpen("Popup"))
            {
                return false;
            }

            // The loading flag is saved and switched off for the prompt. The finally block
            // restores it even if the prompt throws.
            bool wasLoading = viewModel.IsLoading;
            viewModel.IsLoading = false;
            try
            {
                return await viewModel.dialogService.ShowReconnectAsync(attempt);
            }
            finally
            {
                viewModel.IsLoading = wasLoading;
            }
        }
    }

    private sealed partial class TicketRefreshContext
    {
        public int unread;
        public MainViewModel viewModel = null!;
    }

    async Task RestartAfterAuthenticationLostAsync()
    {
        // The flag is set before the restore starts, so it is already true while
        // RestoreLastStateAsync runs.
        isAuthenticationLost = true;
        await RestoreLastStateAsync();
    }

    async Task ShowTicketsAsync()
    {
        IsTicketPanelExpanded = true;
        IsModulePanelExpanded = true;
        await RefreshTicketsAsync();
    }

}
