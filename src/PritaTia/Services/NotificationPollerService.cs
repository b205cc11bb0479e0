/*
 * Polls for notifications through AuthenticationService every 30 seconds on the UI dispatcher and
 * raises NewMessagesReceived with the support messages that came after the saved cursor. Start
 * creates the timer and runs one poll at once; Stop and Dispose tear it down. A single-slot lock
 * keeps an immediate poll, a timer tick and PollNowAsync from overlapping. The cursor in
 * Settings.Default.LastNotificationCursor is advanced and saved before the event fires, so the
 * next poll asks only for newer items.
 * NewMessagesReceived is also named NotificationsReceived. A poll also raises UnreadTicketsChanged
 * with the unread ticket count while HasOpenTickets is set, AuthenticationLost on a 401 answer, and
 * ServerUnavailable / ServerAvailable when the server stops and starts answering. Events are raised
 * on the thread that created the poller.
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
    private readonly SynchronizationContext? _uiContext = SynchronizationContext.Current;
    private bool _serverUnavailable;

    /// <summary>Se dispara cuando llegan mensajes nuevos de soporte.</summary>
    public event EventHandler<List<NotificationItem>>? NewMessagesReceived;

    public event EventHandler<List<NotificationItem>>? NotificationsReceived
    {
        add => NewMessagesReceived += value;
        remove => NewMessagesReceived -= value;
    }

    /// <summary>The number of tickets with an unread support reply, after each poll while HasOpenTickets.</summary>
    public event EventHandler<int>? UnreadTicketsChanged;

    /// <summary>The server refused the session's token (401).</summary>
    public event EventHandler? AuthenticationLost;

    /// <summary>A poll found the server unreachable; raised once until it answers again.</summary>
    public event EventHandler? ServerUnavailable;

    /// <summary>The server answered again after ServerUnavailable.</summary>
    public event EventHandler? ServerAvailable;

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

            if (!ok)
            {
                if (message == MessageErrorDescriptions.Unauthorized)
                {
                    RaiseOnUiThread(() => AuthenticationLost?.Invoke(this, EventArgs.Empty));
                }
                else if (!_serverUnavailable && !await _auth.IsServerReachableAsync())
                {
                    _serverUnavailable = true;
                    RaiseOnUiThread(() => ServerUnavailable?.Invoke(this, EventArgs.Empty));
                }
                return;
            }

            if (_serverUnavailable)
            {
                _serverUnavailable = false;
                RaiseOnUiThread(() => ServerAvailable?.Invoke(this, EventArgs.Empty));
            }

            if (HasOpenTickets)
            {
                var (ticketsOk, tickets, _) = await _auth.GetTicketsAsync();
                if (ticketsOk && tickets != null)
                {
                    var unread = tickets.Count(t => t.IsUnread);
                    RaiseOnUiThread(() => UnreadTicketsChanged?.Invoke(this, unread));
                }
            }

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
            RaiseOnUiThread(() =>
            {
                // Invoke runs the handlers synchronously on the UI thread while the poll lock is
                // still held (Send does not return before them), so a slow handler delays the next
                // poll.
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

    /// <summary>
    /// Runs the handlers on the UI thread the poller was created on (the WPF dispatcher's context);
    /// without such a context they run on the polling thread.
    /// </summary>
    private void RaiseOnUiThread(Action raise)
    {
        if (_uiContext != null)
            _uiContext.Send(_ => raise(), null);
        else
            raise();
    }

    /// <summary>Forza una consulta inmediata (útil al abrir la app).</summary>
    public async Task PollNowAsync() => await PollOnceAsync();

    public void Dispose()
    {
        Stop();
        _pollLock.Dispose();
    }
}
