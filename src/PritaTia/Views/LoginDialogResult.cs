namespace PritaTia.Views
{
    /// <summary>
    /// Holds what the login dialog collected. Password is plain text for as long as this object
    /// lives.
    /// </summary>
    /// <remarks>Ergebnis des Login-Dialogs</remarks>
    public class LoginDialogResult : ILoginSource, IPasswordSource
    {
        public string Login { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public bool RememberMe { get; set; }

        public string GetLogin() => Login;

        public string GetPassword() => Password;
    }

    /// <summary>
    /// Something that carries the login name the user typed.
    /// </summary>
    public interface ILoginSource
    {
        string GetLogin();
    }

    /// <summary>
    /// Something that carries the password the user typed.
    /// </summary>
    public interface IPasswordSource
    {
        string GetPassword();
    }
}
