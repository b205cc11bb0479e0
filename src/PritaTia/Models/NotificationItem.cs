namespace PritaTia.Models
{
    /// <summary>
    /// One entry of the server's notification feed. Id grows with every entry, so the highest Id
    /// received is the cursor for the next poll. An entry that names a ticket is a ticket message.
    /// </summary>
    public class NotificationItem : IUrgentNotification, INotificationKind
    {
        public long Id { get; set; }
        public bool IsFromSupport { get; set; }
        public bool Urgent { get; set; }
        public string Title { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string TicketNumber { get; set; } = string.Empty;
        public DateTime CreatedUtc { get; set; }

        public bool IsUrgent() => Urgent;

        public bool IsTicketMessage() => !string.IsNullOrWhiteSpace(TicketNumber);
    }

    public interface IUrgentNotification
    {
        bool IsUrgent();
    }

    public interface INotificationKind
    {
        bool IsTicketMessage();
    }
}
