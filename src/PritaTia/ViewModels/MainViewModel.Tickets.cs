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
            if (ticket is null) return;

            if (!string.IsNullOrEmpty(ticket.Title))
            {
                IsLogRunning = true;
                Status = ticket.Title;
            }

            var dlg = new PritaTia.Views.TicketThreadDialog(new TicketThreadViewModel(authenticationService, ticket.Id)); await dialogService.ShowDialogAsync(dlg);

            if (ticket.HasUnreadReply())
            {
                await authenticationService.MarkTicketReadAsync(ticket.Id);
            }

            await RefreshTicketsAsync();
            var target = Enumerable.FirstOrDefault(Tickets, t => t.ProcessId == ticket.ProcessId);
            if (target != null)
            {
                await LoadTicketDetailsAsync(target);
            }
        }
    }
}
