/*
 * Shows a ticket's thread in a dialog, marks the ticket read after the dialog closes if it was
 * unread, then reloads the ticket list and reselects that ticket by number.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// 打开工单详情并进行必要的刷新操作。
        /// </summary>
        public async Task OpenTicketDetailsAsync(TicketItem ticket)
        {
            // A null ticket returns before any panel or status text changes.
            if (ticket is null) return;

            if (!string.IsNullOrEmpty(ticket.DisplayTitle))
            {
                IsTicketPanelExpanded = true;
                StatusText = ticket.DisplayTitle;
            }

            // Awaiting the dialog means marking read and refreshing happen only after it closes.
            var dlg = new PritaTia.Views.TicketThreadDialog(new TicketThreadViewModel(authenticationService, ticket.Number)); await dialogService.ShowDialogAsync(dlg);

            if (ticket.IsUnread)
            {
                await authenticationService.MarkTicketReadAsync(ticket.Number);
            }

            await RefreshTicketsAsync();
            // Looks up the ticket by Number in the refreshed list; if no match is found,
            // SelectedTicket keeps its previous value.
            var target = Enumerable.FirstOrDefault(Tickets, t => t.Number == ticket.Number);
            if (target != null)
            {
                SelectedTicket = target;
            }
        }
    }
}
