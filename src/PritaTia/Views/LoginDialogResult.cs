namespace PritaTia.Views
{
    /// <summary>
    /// Holds what the login dialog collected. Password is plain text for as long as this object
    /// lives.
    /// </summary>
    /// <remarks>Ergebnis des Login-Dialogs</remarks>
    public class LoginDialogResult
    {
        public string Login { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public bool RememberMe { get; set; }
    }
}
