/*
 * Exposes the view model's device, ticket, module-news, subscription, reseller and theme state as
 * bindable properties. Most of them delegate to the toolkit's SetProperty over a field that often
 * has a different name. Tickets, UnreadTicketsCount and IsDarkTheme instead raise
 * PropertyChanging, assign the field, call a change hook, and then raise PropertyChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// SetProperty raises notifications and stores the value only when it differs from the current
    /// field under the default equality comparer, so assigning an equal value does nothing.
    /// </summary>
    public bool HasSecondaryDevice
    {
        get => isSecondaryDeviceRegistered;
        set => SetProperty(ref isSecondaryDeviceRegistered, value);
    }

    public bool IsSecondaryDeviceActive
    {
        get => isHardwareConnected;
        set => SetProperty(ref isHardwareConnected, value);
    }

    public DeviceType CurrentDeviceType
    {
        get => connectedDeviceType;
        set => SetProperty(ref connectedDeviceType, value);
    }

    public int RecentModulesCount
    {
        get => recentModulesCount;
        set => SetProperty(ref recentModulesCount, value);
    }

    /// <summary>
    /// The default comparer checks collections by reference, so adding or removing items never runs
    /// this setter; only assigning a different instance does.
    /// </summary>
    public ObservableCollection<RecentModuleInfo> RecentModules
    {
        get => recentModuleList;
        set => SetProperty(ref recentModuleList, value);
    }

    public ObservableCollection<TicketItem> Tickets
    {
        get => ticketList;
        set
        {
            // Assigning the same collection instance skips the hook and both notifications.
            if (!EqualityComparer<ObservableCollection<TicketItem>>.Default.Equals(ticketList, value))
            {
                OnPropertyChanging();
                ticketList = value;
                // The hook runs after ticketList holds the new value but before PropertyChanged,
                // so the hook sees the update before bound views are notified.
                OnTicketsChanged(value);
                OnPropertyChanged();
            }
        }
    }

    public bool IsTicketPanelExpanded
    {
        get => isTicketPanelOpen;
        set => SetProperty(ref isTicketPanelOpen, value);
    }

    public bool IsSessionLocked
    {
        get => isSessionLocked;
        set => SetProperty(ref isSessionLocked, value);
    }

    public int UnreadTicketsCount
    {
        get => unreadTicketsCount;
        set
        {
            if (!EqualityComparer<int>.Default.Equals(unreadTicketsCount, value))
            {
                OnPropertyChanging();
                unreadTicketsCount = value;
                OnUnreadTicketsCountChanged(value);
                OnPropertyChanged();
            }
        }
    }

    public bool HasTicketsAwaitingReply
    {
        get => isNotificationsVisible;
        set => SetProperty(ref isNotificationsVisible, value);
    }

    public ObservableCollection<NotificationItem> ModuleNews
    {
        get => moduleNewsItems;
        set => SetProperty(ref moduleNewsItems, value);
    }

    public string SubscriptionExpirationInfo
    {
        get => supportMessage;
        set => SetProperty(ref supportMessage, value);
    }

    public string PremiumExpirationInfo
    {
        get => sessionStatus;
        set => SetProperty(ref sessionStatus, value);
    }

    /// <summary>
    /// The property reads and writes pendingFeatureName, so any code that writes that field
    /// directly changes ClientId without raising ClientId notifications.
    /// </summary>
    public string ClientId
    {
        get => pendingFeatureName;
        set => SetProperty(ref pendingFeatureName, value);
    }

    public string ResellerName
    {
        get => resellerName;
        set => SetProperty(ref resellerName, value);
    }

    public string ResellerColorStyle
    {
        get => activeFeatureName;
        set => SetProperty(ref activeFeatureName, value);
    }

    public bool IsDarkTheme
    {
        get => isDarkTheme;
        set
        {
            // An unchanged value returns early, so OnIsDarkThemeChanged runs only on an actual
            // switch between true and false.
            if (!EqualityComparer<bool>.Default.Equals(isDarkTheme, value))
            {
                OnPropertyChanging();
                isDarkTheme = value;
                OnIsDarkThemeChanged(value);
                OnPropertyChanged();
            }
        }
    }
}
