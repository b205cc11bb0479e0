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

        private void ShowStatus(string status)
        {
            // The text is set before IsLoading turns on, so the overlay never shows the previous
            // status.
            LoadingStatus = status;
            IsLoading = true;
        }

        private void SetLoadingMessage()
        {
            // Hides the overlay and resets the text to the default for the next ShowStatus.
            IsLoading = false;
            LoadingStatus = "Loading...";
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
