/*
 * Describes one ticket for display, with three read-only strings recomputed from the stored fields
 * on every read. None of the computed values is cached.
 */
namespace PritaTia.Models
{
    public class TicketItem
    {
        public string Number { get; set; } = string.Empty;
        public string Outcome { get; set; } = string.Empty;
        public string AdminMessage { get; set; } = string.Empty;
        public string Brand { get; set; } = string.Empty;
        public string Ecu { get; set; } = string.Empty;
        public string MethodName { get; set; } = string.Empty;
        public string ModuleMessage { get; set; } = string.Empty;
        public bool Checked { get; set; } = false;
        public bool HasFirmware { get; set; } = false;
        public string FirmwareFileName { get; set; } = string.Empty;
        public DateTime CreatedUtc { get; set; }
        public DateTime? CheckedUtc { get; set; }
        public bool IsUnread { get; set; } = false;

        /// <summary>
        /// Needs both Brand and MethodName to be non-blank; otherwise it falls back to Number. For
        /// example, Brand "A", MethodName "M" and a blank Ecu give "A - M", and an Ecu of "E" gives
        /// "A - M - E".
        /// </summary>
        public string DisplayTitle => 
            (!string.IsNullOrWhiteSpace(Brand) && !string.IsNullOrWhiteSpace(MethodName)) 
            ? $"{Brand} - {MethodName}{(string.IsNullOrWhiteSpace(Ecu) ? "" : $" - {Ecu}")}".Trim()
            : Number;

        /// <summary>
        /// An unchecked ticket is always "Checked=false", whatever else is set. A checked one is
        /// "Outcome=true" if any message, the outcome or the firmware flag is present, else
        /// "Outcome=undefined".
        /// </summary>
        public string State => 
            !Checked ? "Checked=false" :
            !string.IsNullOrWhiteSpace(AdminMessage) || !string.IsNullOrWhiteSpace(ModuleMessage) || !string.IsNullOrWhiteSpace(Outcome) || HasFirmware ? "Outcome=true" :
            "Outcome=undefined";

        /// <summary>
        /// Matching ignores case, so "Rejected" becomes "rejected" and maps to "Not Accepted". A
        /// null Outcome becomes null through ?. and, like any unlisted value, lands on the last
        /// arm, which depends on Checked.
        /// </summary>
        public string StatusText => Outcome?.ToLowerInvariant() switch
        {
            "reject" or "rejected" => "Not Accepted",
            "accept" or "accepted" or "processed" or "success" or "done" or "completed" => "Accepted",
            "progress" or "processing" => "Processing",
            "pending" => "Pending",
            "open" => "Open",
            "closed" => "Closed",
            _ => Checked ? "Checked" : "Pending"
        } ?? "Unknown";
    }
}
