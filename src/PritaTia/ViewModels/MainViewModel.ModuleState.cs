/*
 * Groups small state helpers of the main view model with the records and nested module view model
 * it uses. The helpers reset search, clear DTC search, show the view with its theme, or drop the
 * authentication-lost flag, and most simply forward to other members of the class. Per-module
 * figures live in ModuleViewModel, whose fields the toolkit turns into properties that raise
 * change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.Json;

namespace PritaTia.ViewModels
{
    // 🟢 PARTIAL CLASS باش يقسم الكود في ملفات متعددة
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private static readonly TimeSpan InactivityCheckInterval = TimeSpan.FromMinutes(11);

        private void ApplyUserContext()
        {
            IsVisible = true;
            // The theme follows whatever IsDarkTheme holds at the moment of the call.
            ApplyBaseTheme(IsDarkTheme);
        }

        private void ResetSearch()
        {
            ApplyCurrentUser();
        }

        private void ClearSelection()
        {
            ClearDtcSearch();
        }

        private void ResetSearchOnExit()
        {
            // Same call as ResetSearch, so both paths reset the search identically.
            ApplyCurrentUser();
        }

        private void ClearSelectionOnExit()
        {
            ClearDtcSearch();
        }

        private bool ClearAuthenticationLost()
        {
            // An assignment yields its assigned value, so this always returns false after clearing
            // the field.
            return isAuthenticationLost = false;
        }

        private sealed record ClosedRestartedLists(List<string> NotClosed, List<string> Restarted);

        private sealed record ModuleLoadState(string? SelectedMethodName, string? SearchText, string? ExpandedBrand);

        // ==========================================================
        // 🎨 VIEW MODELS (HIERARCHY)
        // ==========================================================
        public partial class ModuleViewModel : ObservableObject
        {
            /// <summary>
            /// The toolkit generates a PascalCase property with change notification for each such
            /// field, here Id.
            /// </summary>
            [ObservableProperty] private int id;
            [ObservableProperty] private DateTime createdModifiedDate;
            [ObservableProperty] private double averageRating;
            [ObservableProperty] private int errorCount;
            [ObservableProperty] private int dtcCount;
            [ObservableProperty] private int votesCount;
            [ObservableProperty] private int successfulSaves;
        }
    }
}
