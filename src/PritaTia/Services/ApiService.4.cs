using System;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows;
using PritaTia.Helpers;
using PritaTia.Models;

namespace PritaTia.Services
{
    public interface IDialogService
    {
        Task ShowMessageAsync(string title, string message, MessageType messageType);
        Task<bool> ShowConfirmationAsync(string title, string message);
        /// <summary>
        /// The default button texts name what each answer leads to; callers passing their own texts
        /// should keep that meaning.
        /// </summary>
        Task<bool> ShowCountdownConfirmationAsync(string title, string message, string yesButtonText = "Yes (Close Processes)", string noButtonText = "No (Exit Application)");
        Task<int> ShowStarRatingDialogAsync(string title, int initialRating = 0);
        /// <summary>
        /// The attempt is passed in rather than run by the caller, so the dialog can invoke it
        /// itself.
        /// </summary>
        Task<bool> ShowReconnectAsync(Func<Task<bool>> attempt);
        Task<object?> ShowDialogAsync(object content);
        Task<string?> ShowInputAsync(string title, string prompt);
    }

    /// <summary>
    /// Information is 0, so default(MessageType) is Information.
    /// </summary>
    public enum MessageType { Information, Error, Warning, Success }
}
