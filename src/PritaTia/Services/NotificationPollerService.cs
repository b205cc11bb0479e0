/*
 * Polls for notifications through AuthenticationService every 30 seconds on the UI dispatcher and
 * raises NewMessagesReceived with the support messages that came after the saved cursor. Start
 * creates the timer and runs one poll at once; Stop and Dispose tear it down. A single-slot lock
 * keeps an immediate poll, a timer tick and PollNowAsync from overlapping. The cursor in
 * Settings.Default.LastNotificationCursor is advanced and saved before the event fires, so the
 * next poll asks only for newer items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using PritaTia.Models;
using PritaTia.Properties;

namespace PritaTia.Services;

/// <summary>
/// Servicio background que realiza polling periódico a /notifications/
/// respetando el cursor de sincronización local (Settings.LastNotificationCursor).
/// Publica eventos con mensajes nuevos para que la UI los procese.
/// </summary>
public class NotificationPollerService : IDisposable
{
    private readonly AuthenticationService _auth;
    private DispatcherTimer? _timer;
    private CancellationTokenSource? _cts;
    private readonly SemaphoreSlim _pollLock = new(1, 1);
    
    private readonly TimeSpan _pollInterval = TimeSpan.FromSeconds(30);

    /// <summary>Se dispara cuando llegan mensajes nuevos de soporte.</summary>
    public event EventHandler<List<NotificationItem>>? NewMessagesReceived;

    public bool IsRunning => _timer != null;
    
    public bool HasOpenTickets { get; set; }

    public NotificationPollerService(AuthenticationService auth)
    {
        _auth = auth;
    }

    /// <summary>Inicia el polling en background.</summary>
    public void Start()
    {
        // A second Start while running does nothing, so only one timer and one token source ever
        // exist at a time.
        if (_timer != null) return;

        _cts = new CancellationTokenSource();
        _timer = new DispatcherTimer { Interval = _pollInterval };
        // The handler awaits PollOnceAsync, so a tick that arrives during a running poll waits on
        // the lock and then polls again instead of being dropped.
        _timer.Tick += async (_, _) => await PollOnceAsync();
        _timer.Start();

        // Primera comprobación inmediata
        _ = PollOnceAsync();
    }

    /// <summary>Detiene el polling.</summary>
    public void Stop()
    {
        _timer?.Stop();
        _timer = null;
        _cts?.Cancel();
        _cts?.Dispose();
        _cts = null;
    }

    /// <summary>Realiza una única consulta de notificaciones.</summary>
    private async Task PollOnceAsync()
    {
        // Checked before taking the lock, so while polling is not allowed each tick returns at
        // once without a request.
        if (!_auth.CanPollNotifications) return;
        
        await _pollLock.WaitAsync();
        try
        {
            var since = Settings.Default.LastNotificationCursor;
            var (ok, result, message) = await _auth.GetNotificationsAsync(since);

            // A failed call, a null result or an empty list ends the poll with the cursor
            // unchanged.
            if (!ok || result?.Data is not { Count: > 0 })
                return;

            // Filtrar solo mensajes de soporte (no los propios del usuario)
            var supportMessages = result.Data
                .Where(n => n.IsFromSupport)
                .ToList();

            // When every returned item came from the user, the cursor is left where it was.
            if (supportMessages.Count == 0) return;

            // Actualizar cursor con el ID máximo recibido
            var maxId = supportMessages.Max(n => n.Id);
            // Moves the cursor forward only: with since at 120 and a highest support id of 118,
            // the saved value stays 120.
            if (maxId > since)
            {
                Settings.Default.LastNotificationCursor = maxId;
                Settings.Default.Save();
            }

            // Publicar eventos en el hilo de UI
            System.Windows.Application.Current?.Dispatcher.Invoke(() =>
            {
                // Invoke runs the handlers synchronously on the UI thread while the poll lock is
                // still held, so a slow handler delays the next poll; with no current Application
                // the event is not raised.
                NewMessagesReceived?.Invoke(this, supportMessages);
            });
        }
        catch
        {
            // Silenciar errores para no saturar la UI
        }
        finally
        {
            _pollLock.Release();
        }
    }

    /// <summary>Forza una consulta inmediata (útil al abrir la app).</summary>
    public async Task PollNowAsync() => await PollOnceAsync();

    public void Dispose()
    {
        Stop();
        _pollLock.Dispose();
    }
}
