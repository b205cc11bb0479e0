/*
 * Retries a lost connection with growing waits. Each round counts down a delay on screen one
 * second at a time, then calls the supplied reconnect function with both buttons disabled. A
 * success closes the hosting DialogHost with true, and a failure or an exception starts the next
 * round. CloseDialog cancels _cts, which stops the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Views;

public partial class ReconnectDialog : UserControl
{
    // Backoff delays (seconds); the last one repeats for all further attempts
    private static readonly int[] BackoffDelays = { 2, 4, 8, 16, 32, 64, 128 };

    private readonly Func<Task<bool>>     _reconnectFunc;
    private readonly CancellationTokenSource _cts;
    private bool _autoStarted;

    // ── Backoff loop ──────────────────────────────────────────────────────────
    private async Task RunWithBackoffAsync()
    {
        // The flag makes any later call return at once, so only one loop runs per dialog.
        if (_autoStarted) return;
        _autoStarted = true;

        for (int attempt = 1; !_cts.IsCancellationRequested; attempt++)
        {
            // Attempt 1 waits 2 s, attempt 3 waits 8 s, and attempt 7 and every later attempt wait
            // 128 s.
            int delay = BackoffDelays[Math.Min(attempt - 1, BackoffDelays.Length - 1)];

            // ── countdown ticks ──────────────────────────────────────────────
            _currentAttemptCts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token);

            for (int s = delay; s > 0; s--)
            {
                StatusText.Text = attempt != 1
                    ? $"Attempt {attempt} — retrying in {s}s…"
                    : $"Retrying in {s}s…";
                // Cancelling the per-round linked source or _cts ends this countdown early.
                try { await Task.Delay(TimeSpan.FromSeconds(1), _currentAttemptCts.Token); }
                catch (OperationCanceledException) { break; }   // "Try Now" pressed — skip remaining countdown
            }

            _currentAttemptCts.Dispose();
            _currentAttemptCts = null;

            // If _cts was cancelled during the countdown, the loop ends here without another
            // reconnect attempt.
            if (_cts.IsCancellationRequested) break;

            // ── actual reconnect attempt ─────────────────────────────────────
            StatusText.Text             = $"Attempt {attempt} — reconnecting…";
            TryNowButton.IsEnabled      = false;
            CancelButton.IsEnabled      = false;

            bool success;
            try   { success = await _reconnectFunc(); }
            catch { success = false; }

            TryNowButton.IsEnabled = true;
            CancelButton.IsEnabled = true;

            if (success)
            {
                CloseDialog(true);
                return;
            }
        }
    }

    // ── Button handlers ───────────────────────────────────────────────────────
    private void CloseDialog(bool result)
    {
        if (_closed) return;
        _closed = true;
        _cts.Cancel();
        DialogHost.CloseDialogCommand.Execute(result, this);
    }
}
