using System.Threading.Tasks;

namespace PritaTia.Services
{
    /// <summary>
    /// The sign-in step as the login loop calls it: Item1 tells whether the sign-in succeeded,
    /// Item2 holds the server's error text otherwise.
    /// </summary>
    public interface IAuthenticationService
    {
        Task<(bool Success, string? ErrorMessage)> LoginAsync(string login, string password);
    }
}
