/*
 * Manages the main WPF window's presence in the system tray: a Windows Forms NotifyIcon shown only
 * while the window is minimized, a context menu to reopen or quit, and an unread badge that blinks
 * while the count is above zero. Initialize must be called first; it records the window, builds
 * the icon and menu, and hooks StateChanged and Closing, which drive hiding to and restoring from
 * the tray. Icons are drawn at runtime on a 32×32 bitmap with System.Drawing and converted to Icon
 * objects. A 600 ms DispatcherTimer redraws the badge in alternating colours. Closing the window
 * or choosing the exit item shuts the whole application down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using PritaTia.Helpers;
using CommunityToolkit.Mvvm.DependencyInjection;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Services;

public class TrayIconService : IDisposable
{
    private NotifyIcon? _notifyIcon;
    /// <summary>
    /// What a click on the balloon now shown does: null restores the window only, "" opens the
    /// tickets (TicketsRequested), any other text is handed to BalloonClicked as the toast's
    /// arguments.
    /// </summary>
    private string? _balloonArguments;

    /// <summary>The Open menu item was chosen.</summary>
    public event EventHandler? OpenRequested;
    public event EventHandler? TrayOpenRequested { add => OpenRequested += value; remove => OpenRequested -= value; }

    /// <summary>A support balloon was clicked: the tickets should be shown.</summary>
    public event EventHandler? TicketsRequested;
    public event EventHandler? TrayTicketsRequested { add => TicketsRequested += value; remove => TicketsRequested -= value; }

    /// <summary>The exit menu item was chosen; the application shuts down right after.</summary>
    public event EventHandler? ExitRequested;
    public event EventHandler? TrayExitRequested { add => ExitRequested += value; remove => ExitRequested -= value; }

    /// <summary>The tray icon was double-clicked: the window should come forward.</summary>
    public event EventHandler? ActivationRequested;

    /// <summary>A balloon shown with arguments was clicked; carries those arguments.</summary>
    public event EventHandler<string>? BalloonClicked;
    private Window? _mainWindow;
    /// <summary>
    /// True from MinimizeToTray until the window reaches a non-minimized state, so a repeated
    /// Minimized notification does not hide the window and show the balloon again.
    /// </summary>
    private bool _isMinimizedToTray;
    private string _originalTitle = "";
    private System.Windows.Threading.DispatcherTimer? _blinkTimer;
    /// <summary>
    /// The number the blink timer draws on every tick, so it must be updated before the icon is
    /// refreshed.
    /// </summary>
    private int _unreadCount;
    /// <summary>
    /// Flipped on every blink tick; true selects the lighter background and brighter ring in
    /// CreateIconWithBadge.
    /// </summary>
    private bool _blinkState;

    public void Initialize(Window mainWindow, int unreadCount = 0)
    {
        _mainWindow = mainWindow;
        _originalTitle = mainWindow.Title;
        _unreadCount = unreadCount;
        
        // Must come before UpdateTrayIconWithUnreadCount below, which does nothing while
        // _notifyIcon is null.
        CreateTrayIcon();
        
        _mainWindow.StateChanged += MainWindow_StateChanged;
        _mainWindow.Closing += MainWindow_Closing;
        
        // Si hay mensajes pendientes al iniciar, mostrar aviso visual
        if (_unreadCount > 0)
        {
            UpdateTrayIconWithUnreadCount(_unreadCount);
            // BeginInvoke queues the balloon behind work already waiting on the dispatcher, and a
            // further 500 ms delay runs before it; the text reads _unreadCount when it runs, so a
            // count changed in the meantime is the one shown.
            System.Windows.Application.Current?.Dispatcher.BeginInvoke(new Action(async () => 
            {
                await Task.Delay(500);
                ShowNotification($"Tienes {_unreadCount} mensajes pendientes de soporte.");
            }));
        }
    }

    /// <summary>
    /// Actualiza el contador de mensajes sin leer y refresca la UI (tooltip, icono, título).
    /// </summary>
    public void UpdateUnreadCount(int count)
    {
        // Stores the count before refreshing so the next blink tick draws the new number; passing
        // 0 stops the blink and restores the plain icon.
        _unreadCount = count;
        UpdateTrayIconWithUnreadCount(count);
    }

    /// <summary>
    /// Muestra una notificación del sistema (Balloon Tip).
    /// </summary>
    public void ShowNotification(string message)
    {
        if (_notifyIcon != null)
        {
            // Shows a balloon for a requested 5000 ms with a fixed title and the information icon;
            // nothing happens before CreateTrayIcon has run.
            _balloonArguments = string.Empty;
            _notifyIcon.ShowBalloonTip(5000, "Soporte IQ - ValnoMex", message, ToolTipIcon.Info);
        }
    }

    /// <summary>
    /// Shows a balloon whose click raises BalloonClicked with the given arguments.
    /// </summary>
    public void ShowNotification(string title, string message, string? arguments)
    {
        if (_notifyIcon != null)
        {
            _balloonArguments = arguments ?? string.Empty;
            _notifyIcon.ShowBalloonTip(5000, title, message, ToolTipIcon.Info);
        }
    }

    private void CreateTrayIcon()
    {
        // Created hidden: the icon appears in the tray only while the window is minimized, made
        // visible by MinimizeToTray and hidden again on restore.
        _notifyIcon = new NotifyIcon
        {
            Icon = CreateDefaultIcon(),
            Visible = false,
            Text = "Soporte IQ - ValnoMex"
        };

        // Crear menú contextual
        var contextMenu = new ContextMenuStrip();
        
        var openAppItem = new ToolStripMenuItem("Abrir Soporte IQ - ValnoMex");
        openAppItem.Click += OpenApp_Click;
        contextMenu.Items.Add(openAppItem);
        
        contextMenu.Items.Add(new ToolStripSeparator());
        
        var exitItem = new ToolStripMenuItem("Cerrar Soporte IQ - ValnoMex");
        exitItem.Click += ExitApp_Click;
        contextMenu.Items.Add(exitItem);
        
        _notifyIcon.ContextMenuStrip = contextMenu;
        // Double-clicking the tray icon restores the window, the same as the Open menu item.
        _notifyIcon.DoubleClick += NotifyIcon_DoubleClick;
        _notifyIcon.BalloonTipClicked += NotifyIcon_BalloonTipClicked;
    }

    /// <summary>
    /// Crea el icono de la bandeja con badge de conteo y activa/desactiva el parpadeo.
    /// </summary>
    private void UpdateTrayIconWithUnreadCount(int count)
    {
        if (_notifyIcon == null) return;
        using var previousIcon = _notifyIcon.Icon;

        if (count > 0)
        {
            // Activar badge y parpadeo
            _notifyIcon.Icon = CreateIconWithBadge(count, _blinkState);
            // The tooltip pluralises from the count: 1 gives "1 mensaje pendiente de soporte", 3
            // gives "3 mensajes pendientes de soporte".
            _notifyIcon.Text = $"Soporte IQ - ValnoMex\n{count} mensaje{(count > 1 ? "s" : "")} pendiente{(count > 1 ? "s" : "")} de soporte";
            // StartBlinkTimer returns early when a timer already exists, so repeated positive
            // updates keep a single timer.
            StartBlinkTimer();
        }
        else
        {
            // Sin mensajes: restaurar icono limpio y detener parpadeo
            _notifyIcon.Icon = CreateDefaultIcon();
            _notifyIcon.Text = "Soporte IQ - ValnoMex";
            StopBlinkTimer();
        }
    }

    private void StartBlinkTimer()
    {
        if (_blinkTimer != null) return;

        _blinkTimer = new System.Windows.Threading.DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(600)
        };
        _blinkTimer.Tick += (_, _) =>
        {
            if (_notifyIcon == null) return;
            // Flipping before drawing alternates the two frames every 600 ms, so one full
            // light-and-dark cycle lasts 1.2 seconds.
            _blinkState = !_blinkState;
            // The icon replaced is disposed once the new one is set, so no tick keeps a handle.
            using var previousIcon = _notifyIcon.Icon;
            _notifyIcon.Icon = CreateIconWithBadge(_unreadCount, _blinkState);
        };
        _blinkTimer.Start();
    }

    private void StopBlinkTimer()
    {
        if (_blinkTimer != null)
        {
            _blinkTimer.Stop();
            // Clearing the field lets a later positive count start a new timer.
            _blinkTimer = null;
        }
    }
    
    /// <summary>
    /// Crea un icono con un badge rojo superpuesto en la esquina inferior derecha.
    /// El fondo se invierte cuando isAlertFrame = true para generar el efecto de parpadeo.
    /// </summary>
    private static Icon CreateIconWithBadge(int count, bool isAlertFrame)
    {
        // Any failure in drawing or conversion falls back to the stock information icon, so
        // callers always receive an Icon.
        try
        {
            using var bitmap = new System.Drawing.Bitmap(32, 32);
            using var graphics = System.Drawing.Graphics.FromImage(bitmap);
            
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            // Fondo: verde claro, con inversión en frame de alerta
            var backgroundColor = isAlertFrame
                ? System.Drawing.Color.FromArgb(200, 240, 200)
                : System.Drawing.Color.FromArgb(176, 216, 176);

            graphics.Clear(backgroundColor);

            // Borde según frame
            using (var borderPen = new System.Drawing.Pen(isAlertFrame ? System.Drawing.Color.FromArgb(0, 255, 0) : System.Drawing.Color.FromArgb(0, 160, 0), 3))
            {
                // The ring is the only part of the phone drawing that changes between frames; the
                // body, call marks and details below are dark green in both.
                graphics.DrawEllipse(borderPen, 3, 3, 26, 26);
            }
            
            // Cuerpo del teléfono
            using var bodyPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 160, 0), 3);
            graphics.DrawRectangle(bodyPen, 9, 5, 14, 19);
            
            // Marcas de llamada
            using var callPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 160, 0), 2);
            graphics.DrawLine(callPen, 9, 14, 3, 14);
            graphics.DrawLine(callPen, 11, 8, 5, 8);
            graphics.DrawLine(callPen, 11, 20, 5, 20);
            graphics.DrawLine(callPen, 23, 14, 29, 14);
            graphics.DrawLine(callPen, 21, 8, 27, 8);
            graphics.DrawLine(callPen, 21, 20, 27, 20);
            
            // Detalles
            using var detailPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(0, 160, 0), 2);
            graphics.DrawLine(detailPen, 13, 7, 19, 7);
            graphics.DrawLine(detailPen, 13, 20, 19, 20);
            
            // Badge rojo con contador
            const int badgeSize = 14;
            // The badge sits 1 px in from the bottom-right corner: 32 - 14 - 1 = 17, so the circle
            // spans 17 to 31 on both axes, and the shadow drawn first is offset one more pixel
            // down and right.
            var badgeX = 32 - badgeSize - 1;
            var badgeY = 32 - badgeSize - 1;
            
            // Sombra del badge
            using var shadowBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(80, 0, 0, 0));
            graphics.FillEllipse(shadowBrush, badgeX + 1, badgeY + 1, badgeSize, badgeSize);
            
            // Círculo rojo del badge
            using var badgeBrush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 20, 20));
            graphics.FillEllipse(badgeBrush, badgeX, badgeY, badgeSize, badgeSize);
            
            // Borde blanco del badge
            using var badgePen = new System.Drawing.Pen(System.Drawing.Color.White, 2);
            graphics.DrawEllipse(badgePen, badgeX, badgeY, badgeSize, badgeSize);
            
            // Número en el badge
            var countText = count > 9 ? "9+" : count.ToString();
            // The badge text is "9+" for counts above 9, so that it fits in the 14-pixel circle;
            // otherwise it is the count itself. In this class the badge is only drawn while the
            // count is above zero.
            using var countFont = new System.Drawing.Font("Arial", 9, System.Drawing.FontStyle.Bold);
            using var textBrush = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            
            var textSize = graphics.MeasureString(countText, countFont);
            // Centres the measured text in the badge: if "5" measures 9 px wide, textX = 17 + (14
            // - 9) / 2 + 0.5 = 20, the extra half pixel shifting it right.
            var textX = badgeX + (badgeSize - textSize.Width) / 2 + 0.5f;
            var textY = badgeY + (badgeSize - textSize.Height) / 2;
            
            graphics.DrawString(countText, countFont, textBrush, textX, textY);

            // Convertir el bitmap a Icon de forma segura, liberando el GDI handle
            var hIcon = bitmap.GetHicon();
            // GetHicon creates an unmanaged handle that an Icon built with FromHandle does not
            // own; cloning makes an independent Icon, so the handle can be destroyed in finally
            // without invalidating the returned object.
            try
            {
                using var tempIcon = System.Drawing.Icon.FromHandle(hIcon);
                return (System.Drawing.Icon)tempIcon.Clone();
            }
            finally
            {
                DestroyIcon(hIcon);
            }
        }
        catch
        {
            // Returns the shared system icon instead of throwing, so a drawing failure leaves a
            // generic tray icon and the blink timer keeps running.
            return SystemIcons.Information;
        }
    }

    /// <summary>
    /// Frees the handle GetHicon created; without this call, every redraw, including one every 600
    /// ms while blinking, would leave a GDI handle behind.
    /// </summary>
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern bool DestroyIcon(IntPtr handle);

    /// <summary>
    /// Draws the same phone on the non-alert background without a badge; used for the first icon
    /// and whenever the unread count drops to zero, with the same handle conversion and fallback as
    /// CreateIconWithBadge.
    /// </summary>
    private static Icon CreateDefaultIcon()
    {
        try
        {
            using var bitmap = new System.Drawing.Bitmap(32, 32);
            using var graphics = System.Drawing.Graphics.FromImage(bitmap);
            
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            
            var backgroundColor = System.Drawing.Color.FromArgb(176, 216, 176);
            var borderColor = System.Drawing.Color.FromArgb(0, 160, 0);       
            var logoColor = System.Drawing.Color.FromArgb(0, 160, 0);         
            
            graphics.Clear(backgroundColor);
            
            using (var borderPen = new System.Drawing.Pen(borderColor, 3))
            {
                graphics.DrawEllipse(borderPen, 3, 3, 26, 26);
            }
            
            using var bodyPen = new System.Drawing.Pen(logoColor, 3);
            graphics.DrawRectangle(bodyPen, 9, 5, 14, 19);
            using var callPen = new System.Drawing.Pen(logoColor, 2);
            graphics.DrawLine(callPen, 9, 14, 3, 14);
            graphics.DrawLine(callPen, 11, 8, 5, 8);
            graphics.DrawLine(callPen, 11, 20, 5, 20);
            graphics.DrawLine(callPen, 23, 14, 29, 14);
            graphics.DrawLine(callPen, 21, 8, 27, 8);
            graphics.DrawLine(callPen, 21, 20, 27, 20);
            using var detailPen = new System.Drawing.Pen(logoColor, 2);
            graphics.DrawLine(detailPen, 13, 7, 19, 7);
            graphics.DrawLine(detailPen, 13, 20, 19, 20);
            
            // Convertir el bitmap a Icon de forma segura
            var hIcon = bitmap.GetHicon();
            try
            {
                using var tempIcon = System.Drawing.Icon.FromHandle(hIcon);
                return (System.Drawing.Icon)tempIcon.Clone();
            }
            finally
            {
                DestroyIcon(hIcon);
            }
        }
        catch
        {
            return SystemIcons.Information;
        }
    }

    /// <summary>
    /// Every close of the main window ends the whole application instead of hiding it to the tray;
    /// the close is not cancelled.
    /// </summary>
    private void MainWindow_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        ShutdownApplication();
    }
    
    private void MainWindow_StateChanged(object sender, EventArgs e)
    {
        if (_mainWindow == null) return;
        
        // Minimized hides the window and shows the tray icon, once; any other state, Normal or
        // Maximized, shows and activates the window and hides the tray icon again.
        if (_mainWindow.WindowState == WindowState.Minimized)
        {
            if (!_isMinimizedToTray)
            {
                MinimizeToTray();
            }
        }
        else
        {
            _isMinimizedToTray = false;
            _mainWindow?.Show();
            _mainWindow?.Activate();
            // The null-forgiving operator relies on Initialize having created the icon before it
            // subscribed to this event.
            _notifyIcon!.Visible = false;
        }
    }

    private void MinimizeToTray()
    {
        _isMinimizedToTray = true;
        _mainWindow?.Hide();
        _notifyIcon!.Visible = true;
        _balloonArguments = null;

        // Each move to the tray is announced with a balloon requested for 3 seconds.
        _notifyIcon.ShowBalloonTip(
            3000,
            "Soporte IQ - ValnoMex",
            "La aplicación está minimizada en la bandeja del sistema",
            ToolTipIcon.Info);
    }

    private void RestoreFromTray()
    {
        _isMinimizedToTray = false;
        _mainWindow?.Show();
        // Show alone leaves a hidden minimized window minimized, so the state is set to Normal;
        // that change raises StateChanged, whose non-minimized branch repeats Show, Activate and
        // hiding the icon.
        if (_mainWindow != null) _mainWindow.WindowState = WindowState.Normal;
        _mainWindow?.Activate();
        _notifyIcon!.Visible = false;
    }

    private void NotifyIcon_DoubleClick(object? sender, EventArgs e)
    {
        RestoreFromTray();
        ActivationRequested?.Invoke(this, EventArgs.Empty);
    }

    private void NotifyIcon_BalloonTipClicked(object? sender, EventArgs e)
    {
        var arguments = _balloonArguments;
        _balloonArguments = null;
        RestoreFromTray();
        if (arguments == null) return;
        if (arguments.Length == 0)
            TicketsRequested?.Invoke(this, EventArgs.Empty);
        else
            BalloonClicked?.Invoke(this, arguments);
    }

    private void OpenApp_Click(object? sender, EventArgs e)
    {
        RestoreFromTray();
        OpenRequested?.Invoke(this, EventArgs.Empty);
    }

    private void ExitApp_Click(object? sender, EventArgs e)
    {
        ExitRequested?.Invoke(this, EventArgs.Empty);
        // Hides the icon before Shutdown so it is removed from the notification area before the
        // application ends.
        _notifyIcon!.Visible = false;
        System.Windows.Application.Current.Shutdown();
    }
    
    public void ShutdownApplication()
    {
        // Does the same as the exit menu item; the window's Closing handler also ends up here.
        _notifyIcon!.Visible = false;
        System.Windows.Application.Current.Shutdown();
    }

    public void Dispose()
    {
        // Requires Initialize to have run: before it, the null-forgiving dereferences throw
        // NullReferenceException.
        _mainWindow!.StateChanged -= MainWindow_StateChanged;
        _mainWindow!.Closing -= MainWindow_Closing;
        StopBlinkTimer();
        // Hidden first: ExitApp_Click sets Visible = false after the view model disposed this, and
        // a disposed NotifyIcon still marked visible throws there (its native window is gone).
        _notifyIcon!.Visible = false;
        _notifyIcon!.Dispose();
        GC.SuppressFinalize(this);
    }
}
