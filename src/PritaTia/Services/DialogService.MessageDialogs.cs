/*
 * Shows message, confirmation and star-rating dialogs on the DialogHost named "RootDialog", each
 * built with the service's ResellerColorStyle and handed to EnqueueDialogAsync.
 * ShowDialogInternalAsync displays one content at a time under a single-slot lock. It shows the
 * dialog directly when called on the UI thread and goes through the application dispatcher from
 * any other thread, then returns the value the dialog closed with.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;
using PritaTia.ViewModels;
using PritaTia.Views;

namespace PritaTia.Services
{
    public partial class DialogService : IDialogService
    {
        private readonly string DialogIdentifier = "RootDialog";
        private readonly SemaphoreSlim _dialogLock = new SemaphoreSlim(1, 1);

        public async Task ShowMessageAsync(string title, string message, MessageType messageType)
        {
             var dialog = new MessageDialog
             {
                 Title = title,
                 Message = message,
                 MessageType = messageType,
                 ResellerColorStyle = ResellerColorStyle // Explicitly set it here
             };

             await EnqueueDialogAsync(dialog);
        }

        public async Task<bool> ShowConfirmationAsync(string title, string message)
        {
             var dialog = new ConfirmationDialog
             {
                 Title = title,
                 Message = message,
                 ResellerColorStyle = ResellerColorStyle // Explicitly set it here
             };
             var result = await EnqueueDialogAsync(dialog);
             // The close value is read through its text: true or "True" counts as yes, while null,
             // false or any other value counts as no.
             return bool.TryParse(result?.ToString(), out var confirmed) && confirmed;
        }

        public async Task<int> ShowStarRatingDialogAsync(string title, int initialRating = 0)
        {
             var dialog = new StarRatingDialog
             {
                 Title = title,
                 Rating = initialRating,
                 ResellerColorStyle = ResellerColorStyle // Explicitly set it here
             };

             var result = await EnqueueDialogAsync(dialog);
             // A close value that is not an int, such as null, gives 0.
             return result is int rating ? rating : 0;
        }

        private async Task<object?> ShowDialogInternalAsync(object dialogContent)
        {
             // The lock is held until the dialog closes, so a second call waits for the first
             // dialog to end.
             await _dialogLock.WaitAsync();
             try
             {
                 if (System.Windows.Application.Current.Dispatcher.CheckAccess())
                 {
                      return await MaterialDesignThemes.Wpf.DialogHost.Show(dialogContent, DialogIdentifier);
                 }
                 else
                 {
                     // Awaiting InvokeAsync does not wait for the async lambda to finish showing
                     // the dialog, so this source carries the close value or the exception back to
                     // the caller.
                     var taskCompletionSource = new TaskCompletionSource<object?>();
                     await System.Windows.Application.Current.Dispatcher.InvokeAsync(async () =>
                     {
                         try
                         {
                             var result = await MaterialDesignThemes.Wpf.DialogHost.Show(dialogContent, DialogIdentifier);
                             taskCompletionSource.SetResult(result);
                         }
                         catch (Exception ex)
                         {
                             taskCompletionSource.SetException(ex);
                         }
                     });
                      return await taskCompletionSource.Task;
                 }
             }
             finally
             {
                 // Released in finally so that a failed show does not block every later dialog.
                 _dialogLock.Release();
             }
        }
    }
}
