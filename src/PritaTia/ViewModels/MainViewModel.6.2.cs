using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.Utils;
using Microsoft.Win32;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using System.Management;
using System.IO.Compression;

#nullable disable

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private bool secondaryDeviceFlag;
        public bool HasSecondaryDevice
        {
            get => secondaryDeviceFlag;
            set => SetProperty(ref secondaryDeviceFlag, value);
        }

        private bool secondaryDeviceActiveFlag = false;
        public bool IsSecondaryDeviceActive
        {
            get => secondaryDeviceActiveFlag;
            set => SetProperty(ref secondaryDeviceActiveFlag, value);
        }

        private DeviceType currentDeviceKind = DeviceType.ECU;
        public DeviceType CurrentDeviceType
        {
            get => currentDeviceKind;
            set => SetProperty(ref currentDeviceKind, value);
        }

        /// <summary>
        /// Starts at 12 before any value is assigned.
        /// </summary>
        private int recentModulesTotal = 12;
        public int RecentModulesCount
        {
            get => recentModulesTotal;
            set => SetProperty(ref recentModulesTotal, value);
        }

        private ObservableCollection<RecentModuleInfo> recentModulesList;
        public ObservableCollection<RecentModuleInfo> RecentModules
        {
            get => recentModulesList;
            set => SetProperty(ref recentModulesList, value);
        }

        private ObservableCollection<TicketItem> ticketList;
        public ObservableCollection<TicketItem> Tickets
        {
            get => ticketList;
            set
            {
                // Reference equality on the collection: assigning the same instance raises
                // nothing, even if its contents changed.
                if (EqualityComparer<ObservableCollection<TicketItem>>.Default.Equals(ticketList, value))
                    return;
                OnPropertyChanging();
                ticketList = value;
                // The hook runs after the field is stored and raises Tickets itself, before this
                // setter's own notification.
                OnTicketsChanged(value);
                OnPropertyChanged();
            }
        }

        private bool ticketPanelOpen = false;
        public bool IsTicketPanelExpanded
        {
            get => ticketPanelOpen;
            set => SetProperty(ref ticketPanelOpen, value);
        }

        /// <summary>
        /// The session starts locked until something clears this flag.
        /// </summary>
        private bool sessionLocked = true;
        public bool IsSessionLocked
        {
            get => sessionLocked;
            set => SetProperty(ref sessionLocked, value);
        }

        private int unreadTicketCount = 0;
        public int UnreadTicketsCount
        {
            get => unreadTicketCount;
            set
            {
                // Repeating the same count raises nothing, so HasUnreadTickets is only re-raised
                // on a real change.
                if (EqualityComparer<int>.Default.Equals(unreadTicketCount, value))
                    return;
                OnPropertyChanging();
                unreadTicketCount = value;
                OnUnreadTicketsCountChanged(value);
                OnPropertyChanged();
            }
        }

        private ObservableCollection<NotificationItem> moduleNewsList;
        public ObservableCollection<NotificationItem> ModuleNews
        {
            get => moduleNewsList;
            set => SetProperty(ref moduleNewsList, value);
        }

        private string subscriptionInfoText;
        public string SubscriptionExpirationInfo
        {
            get => subscriptionInfoText;
            set => SetProperty(ref subscriptionInfoText, value);
        }

        private string premiumInfoText;
        public string PremiumExpirationInfo
        {
            get => premiumInfoText;
            set => SetProperty(ref premiumInfoText, value);
        }

        private string clientIdValue;
        public string ClientId
        {
            get => clientIdValue;
            set => SetProperty(ref clientIdValue, value);
        }

        private string resellerNameValue;
        public string ResellerName
        {
            get => resellerNameValue;
            set => SetProperty(ref resellerNameValue, value);
        }

        private string resellerColorValue;
        public string ResellerColorStyle
        {
            get => resellerColorValue;
            set => SetProperty(ref resellerColorValue, value);
        }

        private bool darkThemeEnabled;
        public bool IsDarkTheme
        {
            get => darkThemeEnabled;
            set
            {
                // Setting the value it already holds returns here, so the theme is not applied,
                // saved or refreshed again.
                if (EqualityComparer<bool>.Default.Equals(darkThemeEnabled, value))
                    return;
                OnPropertyChanging();
                // The field is stored before the hook runs, so the theme services and the change
                // notification that follows both see the new value.
                darkThemeEnabled = value;
                OnIsDarkThemeChanged(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Applies the base theme first, then passes the choice to the theme service and asks the
        /// shell to refresh, in that order.
        /// </summary>
        private void OnIsDarkThemeChanged(bool value) {
            ApplyBaseTheme(value);
            ((IThemeService)ServiceLocator.Resolve()).SetDarkTheme(value);
            ((IShellService)ServiceLocator.Resolve()).RefreshTheme();
        }

        /// <summary>
        /// Runs the brand filter on every change of the search text, including each keystroke.
        /// </summary>
        partial void OnModuleSearchTextChanged(string value) => FilterBrands(value);

        /// <summary>
        /// HasUnreadTickets gets no notification of its own, so it is raised here each time the
        /// count changes.
        /// </summary>
        private void OnUnreadTicketsCountChanged(int value) => OnPropertyChanged(nameof(HasUnreadTickets));

        private void OnTicketsChanged(ObservableCollection<TicketItem> value) => OnPropertyChanged(nameof(Tickets));
    }
}
