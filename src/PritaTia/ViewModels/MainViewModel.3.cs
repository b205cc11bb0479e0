using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    private bool isSecondaryDeviceRegistered;

    public bool HasSecondaryDevice
    {
        get => isSecondaryDeviceRegistered;
        set => SetProperty(ref isSecondaryDeviceRegistered, value);
    }

    private bool isHardwareConnected;

    public bool IsSecondaryDeviceActive
    {
        get => isHardwareConnected;
        set => SetProperty(ref isHardwareConnected, value);
    }

    private DeviceType connectedDeviceType = DeviceType.Unknown;

    public DeviceType CurrentDeviceType
    {
        get => connectedDeviceType;
        set => SetProperty(ref connectedDeviceType, value);
    }

    private int unreadTicketCount = 0;

    public int RecentModulesCount
    {
        get => unreadTicketCount;
        set => SetProperty(ref unreadTicketCount, value);
    }

    private ObservableCollection<RecentModuleInfo> recentModuleList = new();

    public ObservableCollection<RecentModuleInfo> RecentModules
    {
        get => recentModuleList;
        set => SetProperty(ref recentModuleList, value);
    }

    private ObservableCollection<TicketItem> ticketList = new();

    public ObservableCollection<TicketItem> Tickets
    {
        get => ticketList;
        set
        {
            if (!EqualityComparer<ObservableCollection<TicketItem>>.Default.Equals(ticketList, value))
            {
                OnPropertyChanging();
                ticketList = value;
                OnTicketsChanged(value);
                OnPropertyChanged();
            }
        }
    }

    private void OnTicketsChanged(ObservableCollection<TicketItem> value)
    {
        OnPropertyChanged(nameof(ActiveTicketsForDisplay));
    }

    private bool isTicketPanelOpen = false;

    public bool IsTicketPanelExpanded
    {
        get => isTicketPanelOpen;
        set => SetProperty(ref isTicketPanelOpen, value);
    }

    private bool isModulePanelOpen;

    public bool IsSessionLocked
    {
        get => isModulePanelOpen;
        set => SetProperty(ref isModulePanelOpen, value);
    }

    private int unreadNotificationCount;

    public int UnreadTicketsCount
    {
        get => unreadNotificationCount;
        set
        {
            if (!EqualityComparer<int>.Default.Equals(unreadNotificationCount, value))
            {
                OnPropertyChanging();
                unreadNotificationCount = value;
                OnUnreadTicketsCountChanged(value);
                OnPropertyChanged();
            }
        }
    }

    private void OnUnreadTicketsCountChanged(int value)
    {
        OnPropertyChanged(nameof(TicketBadgeVisibility));
    }

    private bool isNotificationsVisible;

    public bool HasTicketsAwaitingReply
    {
        get => isNotificationsVisible;
        set => SetProperty(ref isNotificationsVisible, value);
    }

    private ObservableCollection<NotificationItem> moduleNewsItems = new();

    public ObservableCollection<NotificationItem> ModuleNews
    {
        get => moduleNewsItems;
        set => SetProperty(ref moduleNewsItems, value);
    }

    private string supportMessage = "Nicio informație disponibilă";

    public string SubscriptionExpirationInfo
    {
        get => supportMessage;
        set => SetProperty(ref supportMessage, value);
    }

    private string sessionStatus = "Nicio informație disponibilă";

    public string PremiumExpirationInfo
    {
        get => sessionStatus;
        set => SetProperty(ref sessionStatus, value);
    }

    private string pendingFeatureName = "N/A";

    public string ClientId
    {
        get => pendingFeatureName;
        set => SetProperty(ref pendingFeatureName, value);
    }

    private string searchQuery = "Standard";

    public string ResellerName
    {
        get => searchQuery;
        set => SetProperty(ref searchQuery, value);
    }

    private string activeFeatureName = "#607D8B";

    public string ResellerColorStyle
    {
        get => activeFeatureName;
        set => SetProperty(ref activeFeatureName, value);
    }

    private bool isFeatureRunning = false;

    public bool IsDarkTheme
    {
        get => isFeatureRunning;
        set
        {
            if (!EqualityComparer<bool>.Default.Equals(isFeatureRunning, value))
            {
                OnPropertyChanging();
                isFeatureRunning = value;
                OnIsDarkThemeChanged(value);
                OnPropertyChanged();
            }
        }
    }

    private void OnIsDarkThemeChanged(bool value)
    {
        ApplyBaseTheme(value);
        App.Services.GetService<InteractiveButtonService>()?.ApplyGlobalStyles(value);
        App.Services.GetService<CustomImpactDialogService>()?.UpdateTheme();
    }

    partial void OnModuleSearchTextChanged(string value)
    {
        if (string.IsNullOrWhiteSpace(value) || !IsUserAuthenticated)
            HasModuleSearchResults = true;
        FilterBrands(value);
    }
}
