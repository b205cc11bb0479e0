using System;
using System.Threading.Tasks;

namespace PritaTia.Services;

/// <summary>
/// Interface for dialog operations to abstract WPF dialog implementation
/// </summary>
public interface IDialogService
{
    string ResellerColorStyle { get; set; }

    /// <summary>
    /// The reseller (company) name the signed-in session hands to the dialogs.
    /// </summary>
    string Header { get; set; }

    /// <summary>
    /// Shows a message dialog with specified title, message, and type
    /// </summary>
    /// <param name="title">Dialog title</param>
    /// <param name="message">Message content</param>
    /// <param name="messageType">Type of message (Information, Error, Warning, Success)</param>
    /// <returns>Task that completes when dialog is closed</returns>
    /// <remarks>
    /// MessageType only selects how the message is presented.
    /// </remarks>
    Task ShowMessageAsync(string title, string message, MessageType messageType = MessageType.Info);

    /// <summary>
    /// Shows a confirmation dialog with warning style
    /// </summary>
    /// <param name="title">Dialog title</param>
    /// <param name="message">Confirmation message</param>
    /// <returns>True if user confirmed, false otherwise</returns>
    Task<bool> ShowConfirmationAsync(string title, string message);

    /// <summary>
    /// Shows a two-button countdown confirmation dialog
    /// </summary>
    /// <param name="title">Dialog title</param>
    /// <param name="message">Confirmation message</param>
    /// <param name="yesButtonText">Text for the confirmation button</param>
    /// <param name="noButtonText">Text for the decline button</param>
    /// <returns>True if user confirmed, false otherwise</returns>
    /// <remarks>
    /// The default button texts name what each answer leads to; callers passing their own texts
    /// should keep that meaning.
    /// </remarks>
    Task<bool> ShowCountdownConfirmationAsync(string title, string message,
                                             string yesButtonText = "Yes (Close Processes)",
                                             string noButtonText = "No (Exit Application)");

    Task<bool> ShowCountdownConfirmationAsync(string message, int seconds, string title = "Recomendación", string yesButtonText = "Inyectar");

    /// <summary>
    /// Shows a five-star rating dialog
    /// </summary>
    /// <param name="title">Dialog title</param>
    /// <param name="initialRating">Initial rating value (0 = no selection, 1-5 = star count)</param>
    /// <returns>Selected rating value (0-5) or 0 if cancelled</returns>
    /// <remarks>
    /// Result is the chosen star count; initialRating defaults to zero stars.
    /// </remarks>
    Task<int> ShowStarRatingDialogAsync(string title, int initialRating = 0);

    /// <summary>
    /// The attempt is passed in rather than run by the caller, so the dialog can invoke it
    /// itself.
    /// </summary>
    Task<bool> ShowReconnectAsync(Func<Task<bool>> attempt);

    /// <summary>
    /// Shows a custom dialog with the specified content
    /// </summary>
    /// <param name="content">Content to display in dialog</param>
    /// <returns>Task that completes when dialog is closed</returns>
    Task<object> ShowDialogAsync(object content);

    /// <summary>
    /// Shows an input dialog where the user can type any text
    /// </summary>
    /// <param name="title">Dialog title (window title bar)</param>
    /// <param name="prompt">Label text shown above the input box</param>
    /// <returns>Entered text, or null if cancelled</returns>
    Task<string?> ShowInputAsync(string title, string prompt);
}

/// <summary>
/// Message types for dialog display
/// Information is 0, so default(MessageType) is Information.
/// Info is the same value.
/// </summary>
public enum MessageType
{
    Information,
    Info = Information,
    Error,
    Warning,
    Success
}
