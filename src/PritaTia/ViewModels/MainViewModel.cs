using PritaTia.Models;
using PritaTia.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    private readonly AuthenticationService authenticationService;
    private readonly ApiService apiService;
    private readonly IDialogService dialogService;
    private readonly MaterialDesignThemes.Wpf.PaletteHelper paletteHelper;
    private readonly CancellationTokenSource cancellationSource;
    private readonly NotificationPollerService notificationPoller;
    private readonly TrayIconService trayIcon;
    private readonly ToastNotificationService toastService;
    private bool isInitialized;
    private readonly object syncRoot;
    private bool isLoadingTickets;
    private bool isRefreshing;
    private string moduleSearchText;
    private bool isActivationPending;
    private bool isAuthenticationLost;
    private DispatcherTimer inactivityTimer;
    private DateTime lastActivityTime;
    private bool inactivityNotified;

    [ObservableProperty]
    private ModuleViewModel selectedModule2;

    [ObservableProperty]
    private ObservableCollection<BrandViewModel> visibleBrands;

    [ObservableProperty]
    private ObservableCollection<BrandViewModel> brandCache;

    [ObservableProperty]
    private bool darkThemeEnabled;

    [ObservableProperty]
    private int brandCount;

    [ObservableProperty]
    private int totalModuleCount;

    [ObservableProperty]
    private ObservableCollection<DtcErrorViewModel> dtcErrorList;

    [ObservableProperty]
    private ObservableCollection<string> statusMessages;

    [ObservableProperty]
    private ObservableCollection<string> ecologyFeatureList;

    [ObservableProperty]
    private ObservableCollection<string> premiumFeatureList;

    [ObservableProperty]
    private SubscriptionType subscriptionLevel;

    [ObservableProperty]
    private bool isBusy;

    [ObservableProperty]
    private ProcessingResult lastProcessingResult;

    [ObservableProperty]
    private string serialNumber;

    [ObservableProperty]
    private string diagnosticSummary;

    [ObservableProperty]
    private bool isDtcSearchActive;

    [ObservableProperty]
    private string lastErrorText;

    [ObservableProperty]
    private bool hasSelectedDtc;

    [ObservableProperty]
    private DtcErrorViewModel selectedDtcError;

    [ObservableProperty]
    private bool isSecondaryDeviceRegistered;

    [ObservableProperty]
    private bool isHardwareConnected;

    [ObservableProperty]
    private DeviceType connectedDeviceType;

    [ObservableProperty]
    private int unreadTicketCount;

    [ObservableProperty]
    private ObservableCollection<RecentModuleInfo> recentModuleList;

    [ObservableProperty]
    private ObservableCollection<TicketItem> ticketList;

    [ObservableProperty]
    private bool isTicketPanelOpen;

    [ObservableProperty]
    private bool isModulePanelOpen;

    [ObservableProperty]
    private int unreadNotificationCount;

    [ObservableProperty]
    private bool isNotificationsVisible;

    [ObservableProperty]
    private ObservableCollection<NotificationItem> moduleNewsItems;

    [ObservableProperty]
    private string supportMessage;

    [ObservableProperty]
    private string sessionStatus;

    [ObservableProperty]
    private string pendingFeatureName;

    [ObservableProperty]
    private string searchQuery;

    [ObservableProperty]
    private string activeFeatureName;

    [ObservableProperty]
    private bool isFeatureRunning;

    public MainViewModel(AuthenticationService authService, IDialogService dialogService, ApiService apiService)
    {
        syncRoot = new object();
        statusText = string.Empty;
        darkThemeEnabled = true;
        lastErrorText = string.Empty;
        subscriptionLevel = SubscriptionType.Basic;
        supportMessage = "Nicio informație disponibilă";
        sessionStatus = "Nicio informație disponibilă";
        pendingFeatureName = "N/A";
        searchQuery = "Standard";
        activeFeatureName = "#607D8B";
        authenticationService = authService;
        this.dialogService = dialogService;
        this.apiService = apiService;
        paletteHelper = new MaterialDesignThemes.Wpf.PaletteHelper();
        cancellationSource = new CancellationTokenSource();
        // Every collection is created here so bindings and the poller handlers never see a null
        // list.
        Brands = new ObservableCollection<BrandViewModel>();
        FilteredBrands = new ObservableCollection<BrandViewModel>();
        DtcErrors = new ObservableCollection<DtcErrorViewModel>();
        Messages = new ObservableCollection<string>();
        EcologyFeatures = new ObservableCollection<string>();
        PremiumFeatures = new ObservableCollection<string>();
        RecentModules = new ObservableCollection<RecentModuleInfo>();
        Tickets = new ObservableCollection<TicketItem>();
        ModuleNews = new ObservableCollection<NotificationItem>();
        notificationPoller = new NotificationPollerService(authService);
        notificationPoller.UnreadTicketsChanged += OnUnreadTicketsChanged;
        notificationPoller.NotificationsReceived += OnNotificationsReceived;
        notificationPoller.AuthenticationLost += OnAuthenticationLost;
        notificationPoller.ServerUnavailable += OnServerUnavailable;
        notificationPoller.ServerAvailable += OnServerAvailable;
        this.apiService.ServerUnavailableHandler = RetryOperationUntilTrueAsync;
        trayIcon = new TrayIconService();
        toastService = new ToastNotificationService(trayIcon);

        // Restore theme choice persisted by toolbar toggle in prior session.
        IsDarkTheme = PritaTia.Properties.Settings.Default.IsDarkTheme;
        // The theme is applied as soon as the saved setting is read, so the window opens in the
        // chosen palette.
        ApplyBaseTheme(IsDarkTheme);

        // Bring the running window to foreground if the user launches a second instance.
        SingleInstanceGuard.ActivationRequested += OnActivationRequested;

        Application.Current.Exit += Current_Exit;
        // MainWindow must already be assigned when this view model is built, or this line throws a
        // NullReferenceException.
        Application.Current.MainWindow.Closing += MainWindow_Closing;

        if (Application.Current is App app)
            app.SetMainViewModel(this);
    }

    private void ShowLoadingStatus(string message)
    {
        // The message is set before IsBusy turns on, and IsBusy turns off before the message is
        // cleared. A view bound to both never shows a busy state with an empty message.
        LoadingStatus = message;
        IsLoading = true;
    }

    private void ClearLoadingStatus()
    {
        IsLoading = false;
        LoadingStatus = string.Empty;
    }

    private void FilterBrands(string query)
    {
        // With no brands loaded, the result is an empty list with a count of zero, whatever the
        // query.
        if (Brands == null || Brands.Count == 0)
        {
            FilteredBrands = new ObservableCollection<BrandViewModel>();
            FilteredModulesCount = 0;
            return;
        }

        if (string.IsNullOrWhiteSpace(query))
        {
            // Clearing the search collapses every brand so the full list opens folded.
            foreach (var brand in Brands)
                brand.IsExpanded = false;

            FilteredBrands = new ObservableCollection<BrandViewModel>(Brands);
            // With no query, BrandCount shows all modules, in line with the module count used by
            // the filtered path.
            FilteredModulesCount = TotalModulesCount;
            return;
        }

        // The query is trimmed and lower-cased once so that each name and code comparison is a
        // case-insensitive substring test. For example, " BMW " becomes "bmw" and matches a brand
        // named "BMW" or a module code "bmw-x1".
        string search = query.Trim().ToLowerInvariant();
        var filtered = new ObservableCollection<BrandViewModel>();
        int matchCount = 0;

        foreach (var brand in Brands)
        {
            bool brandMatches = brand.Brand.ToLowerInvariant().Contains(search);
            // A brand-name match keeps every module of that brand, and the name and code checks
            // are then skipped. Module Name and Code must not be null, or ToLowerInvariant throws.
            List<ModuleViewModel> modules = brand.Ecus
                .Where(ecu => brandMatches
                              || ecu.Ecu.ToLowerInvariant().Contains(search)
                              || ecu.MethodName.ToLowerInvariant().Contains(search))
                .ToList();

            if (modules.Any())
            {
                // A new BrandViewModel is built for each match, so the brand in Brands keeps its
                // full Modules list and its own IsExpanded state. The module objects are shared,
                // not copied.
                var filteredBrand = new BrandViewModel(brand.Brand);
                filteredBrand.IsExpanded = true;
                foreach (var module in modules)
                    filteredBrand.Ecus.Add(module);

                filtered.Add(filteredBrand);
                // BrandCount counts matching modules, not brands. A brand "BMW" with 12 modules
                // matched by name adds 12.
                matchCount += modules.Count;
            }
        }

        FilteredBrands = filtered;
        FilteredModulesCount = matchCount;
    }
}
