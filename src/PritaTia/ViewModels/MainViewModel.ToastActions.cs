/*
 * Handles events that arrive outside the normal UI flow: a lost sign-in, start-up, a full refresh
 * and a click on a toast notification. For a toast click, the window is brought back first, and
 * then the command value read from the argument string picks one of two paths. Any other command
 * stops after the window is restored.
 */
using System;
using System.Net.Http;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private async Task OnAuthenticationLostAsync()
        {
            // When the flag is already set, this returns without starting another sign-in.
            if (isAuthenticationLost)
            {
                return;
            }

            await SignInAgainAsync("UNREADABLE_FILE_NAME", false);
        }

        private async Task PrepareAsync()
        {
            IsLoading = true;
            await RefreshTicketsAsync();
        }

        private async Task RefreshAllAsync()
        {
            IsTicketPanelExpanded = false;
            IsModulePanelExpanded = true;
            await RefreshTicketsAsync();
        }

        private async Task HandleToastArgumentAsync(string arguments)
        {
            RestoreMainWindow();
            var commandValue = ToastNotificationService.GetArgument(arguments, "command");

            if (string.Equals(commandValue, ToastCommandOpenTickets, StringComparison.OrdinalIgnoreCase))
            {
                var ticketNumber = ToastNotificationService.GetArgument(arguments, "number");
                // Tickets are reloaded before the lookup below, so the number is matched against
                // the fresh list.
                await RefreshTicketsAsync();
                IsTicketPanelExpanded = true;
                IsModulePanelExpanded = true;

                // The number is compared ignoring case. When no ticket matches, the panels stay
                // expanded and no details open.
                var targetTicket = Tickets.FirstOrDefault(t =>
                    string.Equals(t.Number, ticketNumber, StringComparison.OrdinalIgnoreCase));
                if (targetTicket != null)
                {
                    await OpenTicketDetailsAsync(targetTicket);
                }

                return;
            }

            if (!string.Equals(commandValue, "UNREADABLE_SEARCH_COMMAND", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            var searchText = ToastNotificationService.GetArgument(arguments, "search");
            // Null, empty or blank search text leaves the module panel and ModuleSearchText as
            // they were.
            if (string.IsNullOrWhiteSpace(searchText))
            {
                return;
            }

            IsModulePanelExpanded = true;
            ModuleSearchText = searchText;
        }
    }
}
