/*
 * Window, tray and timer plumbing for the main view model. WireServices starts the poller on each
 * sign-in, but hooks tray, toast and window events only once, guarded by servicesWired. The window
 * events keep isMainWindowActive current. The inactivity timer is created lazily and reused. Tray
 * exit and application exit both end in OnApplicationClosing, and Cleanup disposes.
 */
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Features.Tickets.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
        /// <summary>
        /// Command value placed in toast and tray-balloon arguments to mark a click that should
        /// open the tickets view.
        /// </summary>
        private const string ToastCommandOpenTickets = "openTickets";
        /// <summary>
        /// Set on the first WireServices call so later sign-ins do not subscribe the handlers
        /// again, which would make each event fire twice.
        /// </summary>
        private bool servicesWired;
        private bool isMainWindowActive;

        private void ApplyBaseTheme(bool isDark)
        {
            var theme = paletteHelper.GetTheme();
            theme.SetBaseTheme(isDark ? MaterialDesignThemes.Wpf.BaseTheme.Dark : MaterialDesignThemes.Wpf.BaseTheme.Light);
            paletteHelper.SetTheme(theme);

            // 20 is DWMWA_USE_IMMERSIVE_DARK_MODE: the title bar follows the base theme.
            if (System.Windows.Application.Current?.MainWindow is System.Windows.Window window)
            {
                // The DWM attribute takes an int, where 1 turns dark title-bar mode on and 0 turns
                // it off. Nothing is done when there is no main window yet.
                int value = isDark ? 1 : 0;
                DwmSetWindowAttribute(new System.Windows.Interop.WindowInteropHelper(window).Handle, 20, ref value, sizeof(int));
            }
        }

        /// <summary>
        /// Starts the notification poller and, on the first sign-in, the tray icon, the toast and
        /// the window hooks.
        /// </summary>
        private void WireServices()
        {
            // Started before the guard, so a sign-in after SignInAgainAsync stopped the poller
            // starts it again.
            notificationPoller.Start();
            if (servicesWired)
                return;

            servicesWired = true;
            // Application.Current.MainWindow must already exist here; the wiring assumes the main
            // window has loaded.
            var window = System.Windows.Application.Current.MainWindow;
            trayIcon.Initialize(window, UnreadTicketsCount);
            trayIcon.OpenRequested += OnTrayOpenRequested;
            trayIcon.TicketsRequested += OnTrayTicketsRequested;
            trayIcon.ExitRequested += OnTrayExitRequested;
            toastService.Activated += OnToastActivated;
            window.Activated += MainWindow_Activated;
            window.Deactivated += MainWindow_Deactivated;
            window.StateChanged += MainWindow_StateChanged;
            // Seeds the flag from the window's state, since Activated does not fire for a window
            // that is already active.
            isMainWindowActive = window.IsActive;
        }

        private void StartInactivityTimer()
        {
            if (inactivityTimer == null)
            {
                // Created once and reused; the Tick handler is attached only here, so repeated
                // starts never add it twice.
                inactivityTimer = new DispatcherTimer { Interval = InactivityCheckInterval };
                inactivityTimer.Tick += OnInactivityTick;
            }

            inactivityTimer.Start();
        }

        private async void OnInactivityTick(object? sender, EventArgs e)
        {
            // The flag is set before the prompt is awaited. The handler is async void, so
            // exceptions from the prompt go to the dispatcher.
            inactivityPrompted = true;
            await PromptOnInactivityAsync();
        }

        /// <summary>
        /// The user keeps the session after the inactivity prompt: a heartbeat keeps it alive.
        /// </summary>
        private void KeepSessionAlive()
        {
            // Fired without awaiting. The method name is passed, but the heartbeat the service
            // sends carries only the session token.
            _ = authenticationService.SendMethodHeartbeatAsync(CurrentProcessingResult?.MethodName ?? string.Empty);
        }

        private bool IsMainWindowMinimized()
        {
            return System.Windows.Application.Current?.MainWindow?.WindowState == System.Windows.WindowState.Minimized;
        }

        private bool IsMainWindowActive() => isMainWindowActive;

        private void RestoreMainWindow()
        {
            if (System.Windows.Application.Current?.MainWindow is not System.Windows.Window window)
                return;

            // Show brings back a window hidden to the tray; a minimized window is also restored to
            // normal before Activate.
            window.Show();
            if (window.WindowState == System.Windows.WindowState.Minimized)
                window.WindowState = System.Windows.WindowState.Normal;
            window.Activate();
        }

        private void OnActivationRequested(object? sender, EventArgs e)
        {
            // Invoke runs the restore on the UI thread and blocks the caller until it finishes.
            System.Windows.Application.Current?.Dispatcher.Invoke(RestoreMainWindow);
        }

        private async void MainWindow_Activated(object? sender, EventArgs e)
        {
            isMainWindowActive = true;
            // A pending activation shows the reopen-file hint once, when the window is next
            // activated.
            if (!isActivationPending)
                return;

            isActivationPending = false;
            await ShowInfoMessageAsync();
        }

        private void MainWindow_Deactivated(object? sender, EventArgs e)
        {
            isMainWindowActive = false;
        }

        private void MainWindow_StateChanged(object? sender, EventArgs e)
        {
            // Restoring from minimized does not set the flag back to true; only the next Activated
            // event does.
            if (IsMainWindowMinimized())
                isMainWindowActive = false;
        }

        private void OnTrayOpenRequested(object? sender, EventArgs e)
        {
            _ = RefreshAllAsync();
        }

        private void OnTrayTicketsRequested(object? sender, EventArgs e)
        {
            _ = ShowTicketsAsync();
        }

        private void OnTrayExitRequested(object? sender, EventArgs e)
        {
            OnApplicationClosing();
        }

        private void OnToastActivated(object? sender, string arguments)
        {
            _ = HandleToastArgumentAsync(arguments);
        }

        private void Current_Exit(object sender, System.Windows.ExitEventArgs e)
        {
            OnApplicationClosing();
        }

        /// <summary>
        /// Stops the poller, the timers and the tray icon and unhooks every event.
        /// </summary>
        private void Cleanup()
        {
            // Teardown goes through Dispose, so the unhooking happens in one place.
            Dispose();
        }
    }
}
