namespace PritaTia.Models
{
    /// <summary>
    /// One entry of the module catalogue the server sends (GetModulesAsync): a brand/ECU pair with
    /// the method that handles its files, and the rating figures shown in the module tree.
    /// </summary>
    public class Module
    {
        public int Id { get; set; }
        public string Brand { get; set; } = string.Empty;
        public string ECU { get; set; } = string.Empty;
        public string MethodName { get; set; } = string.Empty;
        public string ToolTip { get; set; } = string.Empty;
        public double AverageRating { get; set; }
        public int VotesCount { get; set; }
        public int SuccessfulSaves { get; set; }
        public DateTime CreatedModifiedDate { get; set; }
    }
}
