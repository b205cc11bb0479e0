/*
 * Runs a reconnect loop inside a Material Design dialog host. Once loaded, it shows a backoff
 * countdown, then awaits the supplied attempt delegate, and repeats until an attempt succeeds or
 * the dialog closes. A linked token per countdown lets Try now end the wait early without stopping
 * the loop. The dialog-wide token stops everything, and Close returns true or false as the dialog
 * result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PritaTia.Views;

public partial class ReconnectDialog : UserControl
{
    // Backoff delays in seconds; the last one repeats for every further try.
    private static readonly int[] BackoffSeconds = { 1, 2, 5, 10, 15 };

    private readonly Func<Task<bool>> _attempt;
    private readonly CancellationTokenSource _dialogCts = new();
    private CancellationTokenSource? _currentAttemptCts;
    private bool _loaded;
    private bool _closed;

    public ReconnectDialog(Func<Task<bool>> attempt, string accentHex = "#03A9F4")
    {
        InitializeComponent();
        _attempt = attempt;

        // Accent the Try now button at runtime.
        try
        {
            // An unparsable accentHex throws and is swallowed below, so the button keeps its
            // styled colors.
            var brush = (Brush)new BrushConverter().ConvertFromString(accentHex)!;
            TryNowButton.Background = brush;
            TryNowButton.BorderBrush = brush;
        }
        catch
        {
        }

        Loaded += (_, _) =>
        {
            // Loaded can fire again when the control re-enters the visual tree, and the flag keeps
            // a single loop running.
            if (_loaded) return;
            _loaded = true;
            _ = RunAsync();
        };
        Unloaded += (_, _) => _dialogCts.Cancel();
    }

    private async Task RunAsync()
    {
        int attempt = 0;
        while (!_dialogCts.Token.IsCancellationRequested)
        {
            // The index clamps to the last entry: attempt 0 waits 1s, attempt 3 waits 10s, and
            // attempt 7 waits 15s.
            int waitSeconds = BackoffSeconds[Math.Min(attempt, BackoffSeconds.Length - 1)];
            using (_currentAttemptCts = CancellationTokenSource.CreateLinkedTokenSource(_dialogCts.Token))
            {
                try
                {
                    for (int remaining = waitSeconds; remaining > 0; remaining--)
                    {
                        // Before any try has been made here, the text reports an authentication
                        // failure instead.
                        if (attempt != 0)
                            StatusText.Text = $"Attempt {attempt} failed - reconnecting in {remaining}s...";
                        else
                            StatusText.Text = $"Authentication failed - reconnecting in {remaining}s...";
                        await Task.Delay(TimeSpan.FromSeconds(1), _currentAttemptCts.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                    // user clicked Try now, or the dialog was closed
                }
            }

            // Clearing the field after disposal stops Try now from cancelling a disposed source,
            // and during an attempt a click has nothing to cancel.
            _currentAttemptCts = null;

            // Cancelling the linked source leaves _dialogCts untouched, so only a close or unload
            // ends the loop here, while Try now falls through to an immediate attempt.
            if (_dialogCts.IsCancellationRequested) return;

            StatusText.Text = $"Connecting (try {attempt + 1})...";
            TryNowButton.IsEnabled = false;
            CancelButton.IsEnabled = false;

            bool success;
            try
            {
                success = await _attempt();
            }
            catch (Exception)
            {
                // A throwing attempt counts as a failure, and the loop backs off again.
                success = false;
            }

            TryNowButton.IsEnabled = true;
            CancelButton.IsEnabled = true;

            if (success)
            {
                Close(true);
                return;
            }

            attempt++;
        }
    }

    private void TryNow_Click(object sender, RoutedEventArgs e)
    {
        _currentAttemptCts?.Cancel();
    }

    private void Cancel_Click(object sender, RoutedEventArgs e)
    {
        Close(false);
    }

    private void Close(bool result)
    {
        if (_closed) return;
        // Close is idempotent, so the dialog command executes at most once.
        _closed = true;
        _dialogCts.Cancel();
        MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(result, this);
    }
}
