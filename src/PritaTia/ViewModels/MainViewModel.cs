/*
 * Holds the state that views bind to, deriving from the CommunityToolkit ObservableObject:
 * references to authentication, API, dialog, theme, notification-polling, tray and toast services,
 * plus collections of brands, modules, diagnostic errors, tickets and notifications. The toolkit's
 * source generator turns each field marked [ObservableProperty] into a public property that raises
 * change notifications. The unmarked bool, int and string fields hold state that bindings are not
 * told about. Two helpers set and clear the loading message and busy flag as a pair.
 */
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
    /// <summary>
    /// Readonly, so one token source serves this instance for its whole life, and a cancelled
    /// source cannot be reset.
    /// </summary>
    private readonly CancellationTokenSource cancellationSource;
    private readonly NotificationPollerService notificationPoller;
    private readonly TrayIconService trayIcon;
    private readonly ToastNotificationService toastService;
    private bool isInitialized;
    private readonly object syncRoot;
    private bool isLoadingTickets;
    private bool isRefreshing;
    private string lastLogin;
    private bool isActivationPending;
    private bool isAuthenticationLost;
    /// <summary>
    /// A DispatcherTimer raises Tick on the dispatcher thread that created it, so its handler can
    /// touch bound properties directly.
    /// </summary>
    private DispatcherTimer inactivityTimer;
    private DateTime lastActivityTime;
    private bool inactivityNotified;

    /// <summary>
    /// The generator exposes this as SelectedModule2. Writing the field directly skips the change
    /// notification, so assign through the property.
    /// </summary>
    [ObservableProperty]
    private ModuleViewModel selectedModule2;

    [ObservableProperty]
    private ObservableCollection<BrandViewModel> visibleBrands;

    [ObservableProperty]
    private ObservableCollection<BrandViewModel> brandCache;

    /// <summary>
    /// This field has no [ObservableProperty], so changing it raises no notification and a binding
    /// will not update.
    /// </summary>
    private bool isModulePanelExpanded;

    [ObservableProperty]
    private int brandCount;

    [ObservableProperty]
    private int totalModuleCount;

    /// <summary>
    /// Replacing the whole collection raises a property change. Adding or removing items raises
    /// CollectionChanged on the existing instance instead.
    /// </summary>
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

    /// <summary>
    /// Like the other unmarked counters and flags below, this is plain state with no change
    /// notification.
    /// </summary>
    private int recentModulesCount;

    [ObservableProperty]
    private ObservableCollection<RecentModuleInfo> recentModuleList;

    [ObservableProperty]
    private ObservableCollection<TicketItem> ticketList;

    [ObservableProperty]
    private bool isTicketPanelOpen;

    private bool isSessionLocked;

    private int unreadTicketsCount;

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

    private string resellerName;

    [ObservableProperty]
    private string activeFeatureName;

    private bool isDarkTheme;

    private void ShowLoadingStatus(string message)
    {
        // The message is set before IsLoading turns on, and IsLoading turns off before the message
        // is cleared. A view bound to both never shows a busy state with an empty message.
        LoadingStatus = message;
        IsLoading = true;
    }

    private void ClearLoadingStatus()
    {
        IsLoading = false;
        LoadingStatus = string.Empty;
    }
}
