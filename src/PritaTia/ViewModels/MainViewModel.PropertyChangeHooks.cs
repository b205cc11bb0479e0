/*
 * Reacts to view-model property changes: it applies and persists the theme choice, refilters
 * brands as the module search text changes, and raises change notifications for ticket-related
 * properties.
 */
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
        /// <summary>
        /// Applies the base theme first, then saves the choice in the settings, in that order.
        /// </summary>
        private void OnIsDarkThemeChanged(bool value) {
            ApplyBaseTheme(value);
            PritaTia.Properties.Settings.Default.IsDarkTheme = value;
            // Without Save, the new theme value lives only in memory for this session.
            PritaTia.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Each new search text refilters the brands.
        /// </summary>
        partial void OnModuleSearchTextChanged(string value) => FilterBrands(value);

        /// <summary>
        /// Lets bindings re-read HasUnreadTickets whenever the count changes.
        /// </summary>
        private void OnUnreadTicketsCountChanged(int value) => OnPropertyChanged(nameof(HasUnreadTickets));

        /// <summary>
        /// Raises Tickets so bindings pick up a replaced collection.
        /// </summary>
        private void OnTicketsChanged(ObservableCollection<TicketItem> value) => OnPropertyChanged(nameof(Tickets));
    }
}
