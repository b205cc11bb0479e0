/*
 * Shows modal dialogs one at a time on the main window's DialogHost. Each public Show method
 * builds a dialog view and passes it to EnqueueDialogAsync. EnqueueDialogAsync holds the shared
 * semaphore while ShowOnDialogHostAsync runs on the UI dispatcher. ShowOnDialogHostAsync raises
 * the main window and shows the content; if that throws, it shows a MessageBox instead and returns
 * null. Callers turn the returned object into their own type, reading null or unexpected values as
 * false or null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using MaterialDesignThemes.Wpf;
using PritaTia.Views;

namespace PritaTia.Services;

public partial class DialogService : IDialogService
{
    /// <summary>
    /// Identifier that DialogHost.Show uses to pick which registered host receives the content.
    /// </summary>
    private const string RootDialogIdentifier = "RootDialog";
    /// <summary>
    /// One slot shared by all Show methods, so a second request waits until the open dialog
    /// closes instead of opening another dialog on the same host.
    /// </summary>
    private readonly SemaphoreSlim _dialogSemaphore = new(1, 1);

    public async Task<bool> ShowCountdownConfirmationAsync(string title, string message, string yesButtonText = "Yes (Close Processes)", string noButtonText = "No (Exit Application)")
    {
        CountdownConfirmationDialog? dialog = null;
        try
        {
            dialog = new CountdownConfirmationDialog
            {
                Title = title,
                Message = message,
                ResellerColorStyle = ResellerColorStyle,
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText
            };

            var result = await EnqueueDialogAsync(dialog);
            // Reads a boxed true (ToString "True") as confirmed; a null result fails TryParse and
            // gives false.
            return bool.TryParse(result?.ToString(), out var confirmed) && confirmed;
        }
        finally
        {
            // Runs even when showing throws; dialog is still null only if construction itself
            // failed.
            dialog?.Cleanup();
        }
    }

    public async Task<bool> ShowReconnectAsync(Func<Task<bool>> attempt)
    {
        var result = await ShowDialogAsync(new ReconnectDialog(attempt, ResellerColorStyle));
        // Only a boxed bool true counts as success; null from the fallback path or any non-bool
        // result gives false.
        return result as bool? ?? false;
    }

    private async Task<object?> EnqueueDialogAsync(object dialog)
    {
        await _dialogSemaphore.WaitAsync();
        try
        {
            // On the UI thread the host can be shown directly; awaiting it here keeps the
            // semaphore held until the dialog closes.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                return await ShowOnDialogHostAsync(dialog);
            }

            // InvokeAsync with an async lambda completes at the lambda's first await, not when the
            // dialog closes, so the result and any exception travel back through this source
            // instead.
            var tcs = new TaskCompletionSource<object?>();
            await Application.Current.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    var result = await ShowOnDialogHostAsync(dialog);
                    tcs.SetResult(result);
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });

            return await tcs.Task;
        }
        finally
        {
            // Released in finally so a failed or faulted dialog doesn't block every later request.
            _dialogSemaphore.Release();
        }
    }

    private static async Task<object?> ShowOnDialogHostAsync(object content)
    {
        BringMainWindowToFront();

        try
        {
            // The window's DialogHost registers itself on its own Loaded event, which WPF raises
            // after the window's: a dialog asked for from Window_Loaded waits until that has run.
            await Dispatcher.Yield(DispatcherPriority.Loaded);
            return await DialogHost.Show(content, RootDialogIdentifier);
        }
        catch (Exception)
        {
            // Showing failed, so a plain MessageBox carries the text instead; the null return
            // reads as cancel or false to every caller.
            if (content is MessageDialog dialog)
            {
                var fallbackMessage = dialog.Title + ": " + dialog.Message;
                MessageBox.Show(fallbackMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else if (content is ReconnectDialog)
            {
                var fallbackMessage = "Connection Error: Unable to reconnect to server. Please check your connection and try again.";
                MessageBox.Show(fallbackMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                var fallbackMessage = "Error: An error occurred while showing the dialog.";
                MessageBox.Show(fallbackMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            return null;
        }
    }

    private static void BringMainWindowToFront()
    {
        var mainWindow = Application.Current?.MainWindow;
        if (mainWindow == null)
        {
            return;
        }

        // Errors while showing or activating the window are swallowed so the dialog is still
        // attempted.
        try
        {
            if (!mainWindow.IsVisible)
            {
                mainWindow.Show();
            }

            if (mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }

            mainWindow.Activate();
        }
        catch (Exception)
        {
        }
    }

    public async Task<object?> ShowDialogAsync(object content)
    {
        // Raw content goes through the same queue, so it also waits for any open dialog.
        return await EnqueueDialogAsync(content);
    }

    public async Task<string?> ShowInputAsync(string title, string prompt)
    {
        var dialog = new TextInputDialog(title, prompt, ResellerColorStyle);
        var result = await EnqueueDialogAsync(dialog);
        // Any non-string result, including null from the fallback, gives null.
        return result as string;
    }
}
