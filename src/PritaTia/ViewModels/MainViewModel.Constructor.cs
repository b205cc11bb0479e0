#nullable enable
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels
{
    /// <summary>
    /// Main ViewModel handling module management, authentication, and subscription features.
    /// </summary>
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private bool isDisposed;
        private readonly object syncLock = new();
        private bool isServerPaused;
        private string currentTicketId;
        private bool ticketsRefreshPending;
        private bool isLoading;
        private DateTime lastInactivityTick;
        private bool inactivityPrompted;


        /// <summary>
        /// Collection of filtered brands based on categories.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<BrandViewModel> brandSource;

        /// <summary>
        /// Collection of brands filtered by search text.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<BrandViewModel> filteredBrandSource;

        /// <summary>
        /// Search text for filtering modules.
        /// </summary>
        [ObservableProperty]
        private string searchText = string.Empty;

        [ObservableProperty]
        private int notificationCount = 0;

        /// <summary>
        /// Collection of DTC errors.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<DtcErrorViewModel> dtcErrorSource;

        /// <summary>
        /// Collection of log messages.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> messageSource;

        /// <summary>
        /// Collection of ecology features.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> ecologyFeatureSource;

        /// <summary>
        /// Collection of premium features.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<string> premiumFeatureSource;

        /// <summary>
        /// Current subscription type.
        /// </summary>
        [ObservableProperty]
        private SubscriptionType selectedSubscription;

        /// <summary>
        /// Indicates if OBD type test should be processed.
        /// </summary>
        [ObservableProperty]
        private bool shouldProcessObdTest = false;

        [ObservableProperty]
        private string statusMessage;

        [ObservableProperty]
        private string errorMessage;

        /// <summary>
        /// Indicates if an error occurred during processing.
        /// </summary>
        [ObservableProperty]
        private bool hasError = false;

        [ObservableProperty]
        private string loadingStatusText = "ssk";

        /// <summary>
        /// Indicates if the connected primary hardware belongs to a different user.
        /// </summary>
        [ObservableProperty]
        private bool isHardwareOwnedByOther = false;

        private const string RestoreStockLabel = "RESTORE STOCK";

        /// <summary>
        /// Indicates if recent modules are being fetched.
        /// </summary>
        [ObservableProperty]
        private bool isFetchingRecentModules = false;

        /// <summary>
        /// Indicates if driver files are being fetched.
        /// </summary>
        [ObservableProperty]
        private bool isFetchingDriverFiles = false;

        [ObservableProperty]
        private DeviceType selectedDeviceType;

        /// <summary>
        /// Number of modules currently visualized in the app.
        /// </summary>
        [ObservableProperty]
        private int visibleModuleCount = 0;

        /// <summary>
        /// Recently accessed flasher modules for quick access.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<RecentModuleInfo> recentModuleSource;

        /// <summary>
        /// Collection of user support tickets.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<TicketItem> ticketSource;

        /// <summary>
        /// Indicates whether the support tickets panel is expanded.
        /// </summary>
        [ObservableProperty]
        private bool ticketPanelExpanded = false;

        /// <summary>
        /// Returns true when the user has at least one ticket.
        /// The null check keeps this false before Tickets is assigned.
        /// </summary>
        public bool HasTickets => Tickets?.Count > 0;

        /// <summary>
        /// Indicates whether the bell icon should show the red dot.
        /// </summary>
        public bool HasUnreadTickets => UnreadTicketsCount > 0;

        [ObservableProperty]
        private int badgeCount = 0;

        /// <summary>
        /// Collection of admin/module notifications.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<NotificationItem> newsSource;

        /// <summary>
        /// Returns true when the user is on the Standard subscription.
        /// Used by UI triggers to disable non-ECO brands.
        /// </summary>
        public bool IsStandardSubscription => UserSubscriptionType == SubscriptionType.Standard;

        /// <summary>
        /// Returns true when the user is on Premium subscription.
        /// Used by UI triggers.
        /// </summary>
        public bool IsPremiumSubscription => UserSubscriptionType == SubscriptionType.Premium;

        /// <summary>
        /// Returns true when the user is on Premium HP Plus subscription.
        /// Used by UI triggers.
        /// </summary>
        public bool IsPremiumHpPlusSubscription => UserSubscriptionType == SubscriptionType.PremiumHpPlus;

        [ObservableProperty]
        private string moduleSearchText2;

        [ObservableProperty]
        private string ticketSearchText;

        [ObservableProperty]
        private string dtcSearchText2;

        [ObservableProperty]
        private string activationKey;

        /// <summary>
        /// Indicates if the client is admin.
        /// </summary>
        [ObservableProperty]
        private bool isAdmin = false;

        /// <summary>
        /// Native Windows DWM call that sets a window attribute and returns an HRESULT. The size
        /// argument is the byte size of value, 4 for an int.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("dwmapi.dll")]
        private static extern int DwmSetWindowAttribute(
            nint hwnd,
            int attribute,
            ref int value,
            int size);

        public MainViewModel(AuthenticationService authenticationService, IDialogService dialogService, ApiService apiService)
        {
            syncRoot = new object();
            moduleSearchText = string.Empty;
            isModulePanelExpanded = true;
            lastErrorText = string.Empty;
            subscriptionLevel = SubscriptionType.Basic;
            supportMessage = "Nicio informație disponibilă";
            sessionStatus = "Nicio informație disponibilă";
            pendingFeatureName = "N/A";
            resellerName = "Standard";
            activeFeatureName = "#607D8B";
            this.authenticationService = authenticationService;
            this.dialogService = dialogService;
            this.apiService = apiService;
            paletteHelper = new MaterialDesignThemes.Wpf.PaletteHelper();
            cancellationSource = new CancellationTokenSource();
            // Every collection is created here, so bindings and event handlers never find these
            // properties null after construction.
            Brands = new ObservableCollection<BrandViewModel>();
            FilteredBrands = new ObservableCollection<BrandViewModel>();
            DtcErrors = new ObservableCollection<DtcErrorViewModel>();
            Messages = new ObservableCollection<string>();
            EcologyFeatures = new ObservableCollection<string>();
            PremiumFeatures = new ObservableCollection<string>();
            RecentModules = new ObservableCollection<RecentModuleInfo>();
            Tickets = new ObservableCollection<TicketItem>();
            ModuleNews = new ObservableCollection<NotificationItem>();

            // Initialize notification poller
            notificationPoller = new NotificationPollerService(authenticationService);
            // The poller keeps delegates to this instance, so its events reach this view model for
            // as long as it is subscribed.
            notificationPoller.UnreadTicketsChanged += OnUnreadTicketsChanged;
            notificationPoller.NotificationsReceived += OnNotificationsReceived;
            notificationPoller.AuthenticationLost += OnAuthenticationLost;
            notificationPoller.ServerUnavailable += OnServerUnavailable;
            notificationPoller.ServerAvailable += OnServerAvailable;

            // Wire the server-unavailability pause/resume logic into ApiService.
            this.apiService.ServerUnavailableHandler = RetryOperationUntilTrueAsync;
            
            // The toast service is built on this tray icon, so the tray icon must be created
            // first.
            trayIcon = new TrayIconService();
            toastService = new ToastNotificationService(trayIcon);

            // The saved theme is read and applied in the constructor, so the palette is set before
            // any view binds to it.
            // Restore theme choice persisted by toolbar toggle in prior session.
            IsDarkTheme = Properties.Settings.Default.IsDarkTheme;
            ApplyBaseTheme(IsDarkTheme);
            
            // Subscribe to single instance activation
            // Bring the running window to foreground if the user launches a second instance.
            SingleInstanceGuard.ActivationRequested += OnActivationRequested;
            
            System.Windows.Application.Current.Exit += Current_Exit;
            // Application.Current.MainWindow must already be set when this constructor runs, or
            // this line throws a NullReferenceException. So the view model has to be created after
            // the main window is assigned.
            System.Windows.Application.Current.MainWindow.Closing += MainWindow_Closing;
            
            // SetMainViewModel is called only when the running application is App. Under any other
            // Application type this step is skipped.
            if (System.Windows.Application.Current is App app)
            {
                app.SetMainViewModel(this);
            }
        }

        private void ShowStatus(string status)
        {
            // The text is set before IsLoading turns on, so the overlay never shows the previous
            // status.
            LoadingStatus = status;
            IsLoading = true;
        }

        private void ResetLoadingStatus()
        {
            // Hides the overlay and resets the text to the default for the next ShowStatus.
            IsLoading = false;
            LoadingStatus = "Loading...";
        }

        /// <summary>
        /// Filters the brands and their modules by the given search text.
        /// </summary>
        private void FilterBrands(string filterText)
        {
            // With no brands loaded, the view is emptied and the count reset, whatever the search
            // text is.
            if (Brands == null || Brands.Count == 0)
            {
                FilteredBrands = new ObservableCollection<BrandViewModel>();
                FilteredModulesCount = 0;
                return;
            }

            if (string.IsNullOrWhiteSpace(filterText))
            {
                // With no search text, every brand is collapsed. The filtered view is then the
                // original brand objects rather than copies.
                foreach (var brand in Brands)
                {
                    brand.IsExpanded = false;
                }
                // The constructor copies the items into a new list, so brands added to Brands
                // later appear only after the filter runs again.
                FilteredBrands = new ObservableCollection<BrandViewModel>(Brands);
                // The count comes from TotalModulesCount instead of being counted here, so the two
                // must agree for the unfiltered view.
                FilteredModulesCount = TotalModulesCount;
                return;
            }

            string search = filterText.Trim().ToLower();
            var filtered = new ObservableCollection<BrandViewModel>();
            int moduleCount = 0;

            foreach (var brand in Brands)
            {
                // Brand, module and method names must be non-null, or ToLower throws. The
                // match is culture-sensitive lower-case containment. For example, " bm " becomes
                // "bm" and matches brand "BMW".
                bool brandMatches = brand.Brand.ToLower().Contains(search);
                // When the brand name matches, every module of that brand is kept. Otherwise only
                // modules whose name or method name contains the text are kept.
                var matchingModules = brand.Ecus
                    .Where(ecu => brandMatches
                        || ecu.Ecu.ToLower().Contains(search)
                        || ecu.MethodName.ToLower().Contains(search))
                    .ToList();

                // Brands with no kept modules are left out. This includes a brand whose name
                // matches but which has no modules.
                if (matchingModules.Any())
                {
                    // Matches are copied into a new brand so the brand in Brands keeps its full
                    // module list. The module objects themselves are shared with Brands, not
                    // copied.
                    var filteredBrand = new BrandViewModel(brand.Brand);
                    filteredBrand.IsExpanded = true;
                    foreach (var module in matchingModules)
                    {
                        filteredBrand.Ecus.Add(module);
                    }
                    filtered.Add(filteredBrand);
                    // For example, brand A keeps 3 modules and brand B keeps 2, so
                    // FilteredModulesCount is 5.
                    moduleCount += matchingModules.Count;
                }
            }

            FilteredBrands = filtered;
            FilteredModulesCount = moduleCount;
        }

        /// <summary>
        /// Command to toggle the module panel.
        /// </summary>
        [RelayCommand]
        private void ToggleModulePanel()
        {
            IsModulePanelExpanded = !IsModulePanelExpanded;
        }

        /// <summary>
        /// Clears the module search text.
        /// </summary>
        [RelayCommand]
        private void ClearModuleSearch()
        {
            ModuleSearchText = string.Empty;
        }
    }
}
