/*
 * Loads and replies through AuthenticationService. LoadAsync replaces Messages with the fetched
 * list, and SendReplyAsync posts the trimmed reply, then clears the box and reloads only when the
 * post succeeds. IsBusy brackets each call, and both IsBusy and ReplyText feed CanSendReply, so
 * the send command is disabled while a call runs or while the box is blank.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    /// <summary>
    /// One support ticket's thread as TicketThreadDialog shows it: the messages, a reply box sent
    /// with Ctrl+Enter, and the ticket marked read once its thread has been loaded.
    /// </summary>
    public partial class TicketThreadViewModel : ObservableObject
    {
        private readonly AuthenticationService authenticationService;
        private readonly string ticketId;

        public ObservableCollection<TicketMessage> Messages { get; } = new();

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SendReplyCommand))]
        private string replyText = string.Empty;

        [ObservableProperty]
        [NotifyCanExecuteChangedFor(nameof(SendReplyCommand))]
        private bool isBusy;

        [ObservableProperty]
        private string? errorMessage;

        public TicketThreadViewModel(AuthenticationService authenticationService, string ticketId)
        {
            this.authenticationService = authenticationService;
            this.ticketId = ticketId;
        }

        public async Task LoadAsync()
        {
            IsBusy = true;
            try
            {
                // If the fetch throws, Messages keeps its old content and the ticket is not marked
                // read, while the finally block still clears IsBusy.
                var messages = await authenticationService.GetTicketMessagesAsync(ticketId);
                Messages.Clear();
                foreach (var message in messages)
                {
                    Messages.Add(message);
                }

                // Marking read comes only after the fetched messages are in Messages.
                await authenticationService.MarkTicketReadAsync(ticketId);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private bool CanSendReply() => !IsBusy && !string.IsNullOrWhiteSpace(ReplyText);

        [RelayCommand(CanExecute = nameof(CanSendReply))]
        private async Task SendReplyAsync()
        {
            IsBusy = true;
            try
            {
                var (success, error) = await authenticationService.ReplyToTicketAsync(ticketId, ReplyText.Trim());
                // A failed reply keeps the typed text and shows the service's error, and a success
                // clears any earlier error.
                ErrorMessage = success ? null : error;
                if (!success)
                {
                    return;
                }

                ReplyText = string.Empty;
            }
            finally
            {
                IsBusy = false;
            }

            // The reload runs after the finally block has cleared IsBusy. LoadAsync sets it again,
            // so the send command stays disabled during the reload.
            await LoadAsync();
        }
    }
}
