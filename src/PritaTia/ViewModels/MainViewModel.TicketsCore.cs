/*
 * Keeps the ticket list and its badges in step with the server and with poller events. Event
 * handlers start async work without awaiting it. Server availability events toggle isServerPaused,
 * so that a recovery message and refresh follow only after an outage.
 */
using System.Windows.Controls;
using Microsoft.Win32;
using System.Net.Http.Json;
using System.Windows;
using PritaTia.Services;
using PritaTia.Views;
using PritaTia.Utils;
using PritaTia.Features.Tickets.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Reloads the ticket list, the unread count and the tray badge.
        /// </summary>
        [CommunityToolkit.Mvvm.Input.RelayCommand]
        private async Task RefreshTicketsAsync()
        {
            // A failed fetch returns early and keeps the previous list and counts on screen.
            var (success, tickets, _) = await authenticationService.GetTicketsAsync();
            if (!success || tickets == null)
                return;

            // The collection is replaced, not edited, so bindings see a single change.
            Tickets = new System.Collections.ObjectModel.ObservableCollection<Models.TicketItem>(tickets);
            UnreadTicketsCount = tickets.Count(t => t.IsUnread);
            // A ticket not Checked counts as awaiting a reply; the poller is told so it knows
            // tickets are open.
            HasTicketsAwaitingReply = tickets.Any(t => !t.Checked);
            notificationPoller.HasOpenTickets = HasTicketsAwaitingReply;
            trayIcon.UpdateUnreadCount(UnreadTicketsCount);
            // HasTickets is computed, so its change is raised by hand after Tickets is replaced.
            OnPropertyChanged(nameof(HasTickets));
        }

        private void OnUnreadTicketsChanged(object? sender, int unread)
        {
            // The work runs without being awaited, so an exception there does not reach this event
            // handler.
            _ = new MarkReadClosure { Owner = this, unread = unread }.MarkReadAndRefreshAsync();
        }

        private void OnNotificationsReceived(object? sender, List<Models.NotificationItem> items)
        {
            _ = new NotificationClosure { Owner = this, items = items }.ProcessNotificationsAsync();
        }

        /// <summary>
        /// A toast whose click opens the ticket the notification belongs to.
        /// </summary>
        private void ShowNotificationToast(Models.NotificationItem item)
        {
            // Clicking the toast yields an argument string with the openTickets command and the
            // ticket number, which is later handled by HandleToastArgumentAsync.
            toastService.Show(item.Title, item.Text, ToastNotificationService.BuildArguments(("command", ToastCommandOpenTickets), ("number", item.TicketNumber)));
        }

        private void ShowNotificationBalloons(List<Models.NotificationItem> items)
        {
            foreach (var item in items)
                trayIcon.ShowNotification(item.Title, item.Text, ToastNotificationService.BuildArguments(("command", ToastCommandOpenTickets), ("number", item.TicketNumber)));
        }

        private void OnAuthenticationLost(object? sender, EventArgs e)
        {
            _ = OnAuthenticationLostAsync();
        }

        private void OnServerUnavailable(object? sender, EventArgs e)
        {
            isServerPaused = true;
            // Each unavailable event adds a message, even when the server is already marked
            // paused.
            Messages.Add(AppStrings.ServerUnavailable);
        }

        private void OnServerAvailable(object? sender, EventArgs e)
        {
            // Available events with no outage before them are ignored, so a repeated event adds no
            // second message or refresh.
            if (!isServerPaused)
                return;

            isServerPaused = false;
            Messages.Add(AppStrings.ServerAvailable);
            _ = RefreshTicketsAsync();
        }
    }
}
