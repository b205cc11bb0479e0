namespace PritaTia.Models
{
    /// <summary>
    /// One message of a support ticket's thread, as the server lists it.
    /// </summary>
    public class TicketMessage
    {
        public string Text { get; set; } = string.Empty;
        public string Author { get; set; } = string.Empty;
        public DateTime CreatedUtc { get; set; }
    }
}
