namespace PritaTia.Views
{
    /// <summary>
    /// Holds what the login dialog collected. Password is plain text for as long as this object
    /// lives.
    /// </summary>
    public class LoginDialogResult
    {
        public string? Login { get; set; }
        public string? Password { get; set; }
        public bool RememberMe { get; set; }
    }
}
