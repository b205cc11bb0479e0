namespace PritaTia.Models
{
    /// <summary>
    /// Names the forbidden programs found running, comma-separated, for MainViewModel.OnForbiddenProcessDetected.
    /// </summary>
    public class ForbiddenProcessDetectedEventArgs : EventArgs
    {
        public string ProcessName { get; set; } = string.Empty;
    }
}
