/*
 * Holds constant texts used by the dialogs of the command and session code, together with five
 * static readonly integer fields. Strings serves the feature run and the error reporting.
 * AppStrings serves the support tickets and the session messages. AppConstants holds the support
 * phone number. All three classes are private and nested, so only MainViewModel code can use them.
 */
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel
    {
        // Key parts of the hidden texts of MainViewModel.FeatureSummary.cs and .LoginFlow.cs; the
        // decoder in HiddenTextHolders.cs does not read them.
        private static readonly int lwabpfEbRKbLCeSEXSlAndLHsMfB;
        private static readonly int ZRYMLuESmoWlpttejIEcgYNJWZDQ;
        private static readonly int XrokRCsrlkQIrmJBDuADIIAeVilI;
        private static readonly int DefaultAppVersion;
        private static readonly int DefaultStatusText;

        /// <summary>
        /// Texts of the feature run (MainViewModel.FeatureRun.cs). RefileCapture, SuccessSendReport
        /// and RestoreSuccess are looked for in the server's answers.
        /// </summary>
        private static class Strings
        {
            /// <summary>
            /// ReportErrorAsync and SignInAgainAsync use these two texts as dialog titles.
            /// </summary>
            public const string msgTitleError = "Error";
            public const string msgTitleInfo = "Information";
            public const string msgInfoError = "The operation failed:";
            public const string msgNoPatchFound = "no patch was found";
            public const string MsgAskContinueWithoutPatch = "Continue without the patch for";
            public const string SelectBackupFolder = "Saving a backup of";
            public const string totalProcessing = "Processing";
            /// <summary>
            /// This constant takes its value from MessageErrorDescriptions.Unauthorized, so that
            /// member must also be a constant. ReportErrorAsync looks for it case-insensitively in
            /// an error text, and a match leads to SignInAgainAsync instead of an error dialog.
            /// </summary>
            public const string RefileCapture = MessageErrorDescriptions.Unauthorized;
            public const string SuccessSendReport = "Report sent";
            public const string RestoreSuccess = "Stock restored";
            public const string msgBackupDone = "The backup was saved.";
            public const string msgFeatureDone = "was applied.";
        }

        /// <summary>
        /// Texts of the support tickets (MainViewModel.TicketCommands.cs) and of the session
        /// messages.
        /// </summary>
        private static class AppStrings
        {
            public const string Info = "Information";
            public const string Success = "Success";
            /// <summary>
            /// The {0} placeholder is filled with AppConstants.SupportPhone through string.Format
            /// in AskSupportAsync.
            /// </summary>
            public const string AlreadyInstanceActive = "A support request is already open. For urgent help call {0}.";
            /// <summary>
            /// AskSupportAsync shows this text when there is no current result, or when its method
            /// name or file name is blank.
            /// </summary>
            public const string CurrentEcuInfoNotFound = "Open a file for a module first: the request needs its method and file.";
            public const string AskSupportPrompt = "Your phone number";
            public const string CreatingTicket = "Creating the support ticket...";
            public const string TicketCreationSuccess = "The support ticket was created.";
            public const string TicketCreationFail = "The support ticket could not be created.";
            public const string OperationRoutedToCentral = "The request was passed on to the central support.";
            public const string TransactionNotification = "Support request";
            /// <summary>
            /// CloseConfirm, TicketCloseFail and TicketCloseSuccess each take the ticket number as
            /// {0}.
            /// </summary>
            public const string CloseConfirm = "Close ticket {0}?";
            public const string ConfirmAction = "Confirm";
            public const string TicketCloseFail = "Ticket {0} could not be closed.";
            public const string TicketCloseSuccess = "Ticket {0} was closed.";
            /// <summary>
            /// ShowInfoMessageAsync shows this text under the msgTitleInfo title.
            /// </summary>
            public const string OpenFileAgain = "The session was renewed. Please open the file again.";
            public const string ServerUnavailable = "The server cannot be reached.";
            public const string ServerAvailable = "The server can be reached again.";
        }

        /// <summary>
        /// SupportPhone is used in two places: the AlreadyInstanceActive notice and the prompt of
        /// the phone number input.
        /// </summary>
        private static class AppConstants
        {
            // No support phone number is set.
            public const string SupportPhone = "";
        }
    }
}
