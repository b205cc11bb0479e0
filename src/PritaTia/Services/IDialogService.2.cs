using System.Threading.Tasks;

namespace PritaTia.Services
{
    public enum MessageType
    {
        Information,
        Error,
        Warning,
        Success
    }

    public enum DeviceType
    {
        Unknown,
        Primary,
        Secondary
    }

    public interface IDialogService
    {
        /// <summary>
        /// MessageType only selects how the message is presented.
        /// </summary>
        Task ShowMessageAsync(string title, string message, MessageType messageType);
        Task<bool> ShowConfirmationAsync(string title, string message);
        /// <summary>
        /// Result is the chosen star count; initialRating defaults to zero stars.
        /// </summary>
        Task<int> ShowStarRatingDialogAsync(string title, int initialRating = 0);
    }
}
