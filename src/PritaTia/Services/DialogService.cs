using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using MaterialDesignThemes.Wpf;
using PritaTia.Views;

namespace PritaTia.Services;

public class DialogService : IDialogService
{
    private const string RootDialogIdentifier = "RootDialog";
    private readonly SemaphoreSlim _dialogSemaphore = new(1, 1);

    public async Task ShowMessageAsync(string title, string message, MessageType messageType)
    {
        var dialog = new MessageDialog();
        dialog.SetTitle(title);
        dialog.SetMessage(message);
        dialog.SetMessageType(messageType);

        var mainWindow = Application.Current.MainWindow;
        dialog.SetHostWindow(mainWindow);

        await EnqueueDialogAsync(dialog);
    }

    public async Task<bool> ShowConfirmationAsync(string title, string message)
    {
        var dialog = new ConfirmationDialog();
        dialog.SetTitle(title);
        dialog.SetMessage(message);
        dialog.SetHostWindow(Application.Current.MainWindow);

        var result = await EnqueueDialogAsync(dialog);
        return bool.TryParse(result?.ToString(), out var confirmed) && confirmed;
    }

    public async Task<bool> ShowCountdownConfirmationAsync(string title, string message, string yesButtonText = "Yes (Close Processes)", string noButtonText = "No (Exit Application)")
    {
        CountdownConfirmationDialog? dialog = null;
        try
        {
            dialog = new CountdownConfirmationDialog
            {
                Title = title,
                Message = message,
                HostWindow = Application.Current.MainWindow,
                YesButtonText = yesButtonText,
                NoButtonText = noButtonText
            };

            var result = await EnqueueDialogAsync(dialog);
            return bool.TryParse(result?.ToString(), out var confirmed) && confirmed;
        }
        finally
        {
            dialog?.StopTimer();
        }
    }

    public async Task<bool> ShowReconnectAsync(Func<Task<bool>> attempt)
    {
        var result = await ShowDialogAsync(new ReconnectDialog(attempt, Application.Current.MainWindow));
        return result as bool? ?? false;
    }

    public async Task<int> ShowStarRatingDialogAsync(string title, int initialRating = 0)
    {
        var dialog = new StarRatingDialog
        {
            Title = title,
            SelectedRating = initialRating,
            HostWindow = Application.Current.MainWindow
        };

        var result = await EnqueueDialogAsync(dialog);
        return result is int rating ? rating : 0;
    }

    private async Task<object?> EnqueueDialogAsync(object dialog)
    {
        await _dialogSemaphore.WaitAsync();
        try
        {
            if (Application.Current.Dispatcher.CheckAccess())
            {
                return await ShowOnDialogHostAsync(dialog);
            }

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
            _dialogSemaphore.Release();
        }
    }

    private static async Task<object?> ShowOnDialogHostAsync(object content)
    {
        BringMainWindowToFront();

        try
        {
            return await DialogHost.Show(content, RootDialogIdentifier);
        }
        catch (Exception)
        {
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
        return await EnqueueDialogAsync(content);
    }

    public async Task<string?> ShowInputAsync(string title, string prompt)
    {
        var dialog = new TextInputDialog(title, prompt, Application.Current.MainWindow);
        var result = await EnqueueDialogAsync(dialog);
        return result as string;
    }
}
