/*
 * Tears down the main view model when it is disposed. Dispose(bool) cancels pending work, stops
 * the authentication checks, inactivity timer and notification poller, and detaches the handlers
 * this class put on the poller, tray icon, toast service, single-instance guard, main window and
 * application. Any exception thrown during this is swallowed, so the steps after it are skipped
 * without reaching the caller. The window Closing handler passes control to OnApplicationClosing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using ProcessingResult = PritaTia.Models.ProcessingResult;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    protected virtual void Dispose(bool disposing)
    {
        // isDisposed makes later calls do nothing, so a second Dispose never unhooks or disposes
        // anything twice.
        if (!isDisposed)
        {
            // With disposing false, nothing is released and the instance is only marked disposed.
            if (disposing)
            {
                try
                {
                    // The source is cancelled first so work watching its token can stop. It is
                    // disposed only at the end, after every other step.
                    cancellationSource?.Cancel();

                    // Only this service is null-checked here; the poller, tray icon, toast service
                    // and timers are used directly.
                    if (authenticationService != null)
                    {
                        authenticationService.StopChecks();
                    }

                    notificationPoller.UnreadTicketsChanged -= OnUnreadTicketsChanged;
                    notificationPoller.NotificationsReceived -= OnNotificationsReceived;
                    notificationPoller.AuthenticationLost -= OnAuthenticationLost;
                    notificationPoller.ServerUnavailable -= OnServerUnavailable;
                    notificationPoller.ServerAvailable -= OnServerAvailable;
                    // The poller's handlers are removed before it is disposed, so it can't raise
                    // events back into this view model.
                    notificationPoller.Dispose();
                    // Passing null clears the focus resolver held by the API service.
                    apiService.SetFocusResolver(null);

                    if (inactivityTimer != null)
                    {
                        inactivityTimer.Stop();
                        inactivityTimer.Tick -= OnInactivityTick;
                    }

                    // Remove event handlers
                    SingleInstanceGuard.ActivationRequested -= OnActivationRequested;
                    trayIcon.ActivationRequested -= OnActivationRequested;
                    trayIcon.TrayOpenRequested -= OnTrayOpenRequested;
                    trayIcon.TrayTicketsRequested -= OnTrayTicketsRequested;
                    trayIcon.TrayExitRequested -= OnTrayExitRequested;
                    // Each tray handler is detached before the icon is disposed.
                    trayIcon.Dispose();

                    toastService.ToastActivated -= OnToastActivated;

                    // Unsubscribe from window events
                    // Application.Current or its MainWindow can already be null during shutdown, so
                    // each unhook is guarded.
                    if (Application.Current?.MainWindow != null)
                    {
                        Application.Current.MainWindow.Activated -= MainWindow_Activated;
                        Application.Current.MainWindow.Deactivated -= MainWindow_Deactivated;
                        Application.Current.MainWindow.StateChanged -= MainWindow_StateChanged;
                    }
                    if (Application.Current?.MainWindow != null)
                    {
                        Application.Current.MainWindow.Closing -= MainWindow_Closing;
                    }
                    if (Application.Current != null)
                    {
                        Application.Current.Exit -= Current_Exit;
                    }

                    cancellationSource?.Dispose();
                }
                catch (Exception)
                {
                }
            }

            // The flag is set even when a step threw, so the same instance is never torn down
            // again.
            isDisposed = true;
        }
    }

    // Window event handlers
    private void MainWindow_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        // Closing the main window runs the shared closing logic.
        OnApplicationClosing();
    }
}
