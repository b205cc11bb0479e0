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
    private CancellationTokenSource?      _currentAttemptCts;   // linked to _cts, for "Try Now"
    private bool _autoStarted;
    private bool _closed;

    /// <param name="reconnectFunc">Async function that attempts reconnect; returns true on success.</param>
    /// <param name="resellerColor">Reseller accent colour hex (e.g. "#03A9F4").</param>
    public ReconnectDialog(Func<Task<bool>> reconnectFunc, string resellerColor = "#03A9F4")
    {
        _reconnectFunc = reconnectFunc;
        _cts = new CancellationTokenSource();
        InitializeComponent();

        // Apply reseller accent to "Try Now" button
        try
        {
            var brush = (Brush)new BrushConverter().ConvertFrom(resellerColor)!;
            TryNowButton.Background  = brush;
            TryNowButton.BorderBrush = brush;
        }
        catch { /* use whatever default the XAML specified */ }

        Loaded  += (_, _) => _ = RunWithBackoffAsync();
        Unloaded += (_, _) => _cts.Cancel();
    }

    // ── Backoff loop ──────────────────────────────────────────────────────────
    private async Task RunWithBackoffAsync()
    {
        if (_autoStarted) return;
        _autoStarted = true;

        for (int attempt = 1; !_cts.IsCancellationRequested; attempt++)
        {
            int delay = BackoffDelays[Math.Min(attempt - 1, BackoffDelays.Length - 1)];

            // ── countdown ticks ──────────────────────────────────────────────
            _currentAttemptCts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token);

            for (int s = delay; s > 0; s--)
            {
                StatusText.Text = attempt != 1
                    ? $"Attempt {attempt} — retrying in {s}s…"
                    : $"Retrying in {s}s…";
                try { await Task.Delay(TimeSpan.FromSeconds(1), _currentAttemptCts.Token); }
                catch (OperationCanceledException) { break; }   // "Try Now" pressed — skip remaining countdown
            }

            _currentAttemptCts.Dispose();
            _currentAttemptCts = null;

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
    private void TryNow_Click(object sender, RoutedEventArgs e)
        => _currentAttemptCts?.Cancel();

    private void Cancel_Click(object sender, RoutedEventArgs e)
        => CloseDialog(false);

    private void CloseDialog(bool result)
    {
        if (_closed) return;
        _closed = true;
        _cts.Cancel();
        DialogHost.CloseDialogCommand.Execute(result, this);
    }
}
