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
    private ModuleViewModel SelectedModule2;

    public ModuleViewModel SelectedModule
    {
        get => SelectedModule2;
        set => SetProperty(ref SelectedModule2, value);
    }

    private ObservableCollection<BrandViewModel> brandSource;

    public ObservableCollection<BrandViewModel> Brands
    {
        get => brandSource;
        set => SetProperty(ref brandSource, value);
    }

    private ObservableCollection<BrandViewModel> filteredBrandSource;

    public ObservableCollection<BrandViewModel> FilteredBrands
    {
        get => filteredBrandSource;
        set => SetProperty(ref filteredBrandSource, value);
    }

    private string SearchText;

    public string ModuleSearchText
    {
        get => SearchText;
        set
        {
            // Runs the change hook after the field holds the new value but before PropertyChanged
            // is raised, so listeners see any state the hook sets.
            if (!EqualityComparer<string>.Default.Equals(SearchText, value))
            {
                OnPropertyChanging();
                SearchText = value;
                OnModuleSearchTextChanged(value);
                OnPropertyChanged();
            }
        }
    }

    partial void OnModuleSearchTextChanged(string value);

    [ObservableProperty]
    private bool isModulePanelExpanded;

    private int UnreadTicketCount;

    public int FilteredModulesCount
    {
        get => UnreadTicketCount;
        set => SetProperty(ref UnreadTicketCount, value);
    }

    private int NotificationCount;

    public int TotalModulesCount
    {
        get => NotificationCount;
        set => SetProperty(ref NotificationCount, value);
    }

    private ObservableCollection<DtcErrorViewModel> dtcErrorSource;

    public ObservableCollection<DtcErrorViewModel> DtcErrors
    {
        get => dtcErrorSource;
        set => SetProperty(ref dtcErrorSource, value);
    }

    private ObservableCollection<string> messageSource;

    public ObservableCollection<string> Messages
    {
        get => messageSource;
        set => SetProperty(ref messageSource, value);
    }

    private ObservableCollection<string> ecologyFeatureSource;

    public ObservableCollection<string> EcologyFeatures
    {
        get => ecologyFeatureSource;
        set => SetProperty(ref ecologyFeatureSource, value);
    }

    private ObservableCollection<string> premiumFeatureSource;

    public ObservableCollection<string> PremiumFeatures
    {
        get => premiumFeatureSource;
        set => SetProperty(ref premiumFeatureSource, value);
    }

    private SubscriptionType SelectedSubscription;

    public SubscriptionType UserSubscriptionType
    {
        get => SelectedSubscription;
        set => SetProperty(ref SelectedSubscription, value);
    }

    [ObservableProperty]
    private bool saveEnabled;

    private ProcessingResult LastProcessingResult;

    public ProcessingResult CurrentProcessingResult
    {
        get => LastProcessingResult;
        set => SetProperty(ref LastProcessingResult, value);
    }

    private string StatusMessage;

    public string DtcSearchText
    {
        get => StatusMessage;
        set => SetProperty(ref StatusMessage, value);
    }

    private string ErrorMessage;

    public string DtcSearchResultsSummary
    {
        get => ErrorMessage;
        set => SetProperty(ref ErrorMessage, value);
    }

    [ObservableProperty]
    private bool isLoading;
    [ObservableProperty]
    private string loadingStatus;
    [ObservableProperty]
    private bool isFileSaved;

    private DtcErrorViewModel SelectedDtcError;

    public DtcErrorViewModel FirstMatchingDtcError
    {
        get => SelectedDtcError;
        set => SetProperty(ref SelectedDtcError, value);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Guard makes a second Dispose call do nothing.
        if (!_disposed)
        {
            if (disposing)
            {
                // An exception at any step skips the remaining unhook steps; it is swallowed and
                // the object is still marked disposed.
                try
                {
                    // Only this service is null-checked here; the poller, tray icon, toast service
                    // and modules timer are used directly.
                    if (authenticationService != null)
                    {
                        authenticationService.StopChecks();
                    }

                    // Handlers are removed before the poller is disposed, so none of its events
                    // reach this object while it is being torn down.
                    notificationPoller.UnreadTicketsChanged -= OnUnreadTicketsChanged;
                    notificationPoller.NotificationsReceived -= OnNotificationsReceived;
                    notificationPoller.AuthenticationLost -= OnAuthenticationLost;
                    notificationPoller.ServerUnavailable -= OnServerUnavailable;
                    notificationPoller.ServerAvailable -= OnServerAvailable;
                    notificationPoller.Dispose();

                    // The timer is stopped before its Tick handler is removed, so no tick fires
                    // between the two steps.
                    _modulesTimer.Stop();
                    _modulesTimer.Tick -= ModulesTimer_Tick;

                    if (inactivityTimer != null)
                    {
                        inactivityTimer.Stop();
                        inactivityTimer.Tick -= OnInactivityTick;
                    }

                    // Remove event handlers
                    trayIcon.ActivationRequested -= OnActivationRequested;
                    trayIcon.TrayOpenRequested -= OnTrayOpenRequested;
                    trayIcon.TrayTicketsRequested -= OnTrayTicketsRequested;
                    trayIcon.TrayExitRequested -= OnTrayExitRequested;
                    trayIcon.Dispose();

                    toastService.ToastActivated -= OnToastActivated;

                    // Unsubscribe from window events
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


                    _httpClient?.Dispose();
                }
                catch (Exception)
                {
                }
            }

            // Set whether or not disposing is true, so this object never runs the cleanup twice.
            _disposed = true;
        }
    }

    // Window event handlers
    private void MainWindow_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
    {
        // Closing the main window starts the same one-time cleanup as the other shutdown paths.
        OnApplicationClosing();
    }



    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }


    protected internal void OnApplicationClosing()
    {
        // The check and set happen together under the lock, so if two callers race only the first
        // one runs the cleanup and later calls return at once.
        lock (syncLock)
        {
            if (_isCleanedUp) return;
            _isCleanedUp = true;
        }

        // Close/cleanup Clone Tool first without blocking UI
        try
        {
            if (authenticationService != null && authenticationService.IsProfessionalCloneToolRunning)
            {
                // Runs on the thread pool and is not awaited, so closing the window does not wait
                // on it; it may still be running when the synchronous cleanup below starts.
                // ConfigureAwait(false) keeps its continuation off the UI thread.
                _ = Task.Run(async () => await authenticationService.CloseProfessionalCloneToolAsync().ConfigureAwait(false));
            }
        }
        catch { }

        // Then cleanup other resources synchronously
        PerformSyncCleanup();
    }
}
