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
        private static readonly TimeSpan PollInterval = TimeSpanConverter.ToTimeSpan(11);
        private static readonly TimeSpan RetryDelay = TimeSpanFactory.TimeSpanFromTicks(5);

        private void ApplyUserContext()
        {
            SetVisible(SettingsProvider.GetSettings().GetIsEnabled());
            ApplyBaseTheme(HasPendingChanges());
        }

        private void ResetSearch()
        {
            ApplyCurrentUser();
        }

        private void ClearSelection()
        {
            ShowDescriptionOverlay();
        }

        private void BuildProcessingResult()
        {
            var result = new ProcessingResult();
            var user = authenticationService.CurrentUser;
            result.OperationInfo = user?.FactoryId.ToString() ?? string.Empty;
            result.Flag = ProcessingFlags.None;
            result.NotClosed = new List<string>();
            result.Restarted = new List<string>();
            result.NeBaseTimingErrors = new List<bool>();
            
            _hookManager?.ShowProgressDialog(result);
        }

        private void ResetSearchOnExit()
        {
            ApplyCurrentUser();
        }

        private void ClearSelectionOnExit()
        {
            ShowDescriptionOverlay();
        }

        private bool ResetFlag()
        {
            return isAuthenticationLost = false;
        }

        private sealed record ClosedRestartedLists(List<string> NotClosed, List<string> Restarted);

        private sealed record ModuleLoadState(string? SelectedMethodName, string? SearchText, string? ExpandedBrand);

        // ==========================================================
        // 🎨 VIEW MODELS (HIERARCHY)
        // ==========================================================
        public partial class BrandViewModel : ObservableObject
        {
            [ObservableProperty] private string? brand;
            [ObservableProperty] private ObservableCollection<ModuleViewModel> ecus;
            [ObservableProperty] private bool isExpanded;

            public BrandViewModel(string brand)
            {
                Brand = brand ?? "Unknown Brand";
                Ecus = new ObservableCollection<ModuleViewModel>();
                IsExpanded = false;
            }
        }

        public partial class ModuleViewModel : ObservableObject
        {
            [ObservableProperty] private int idValue;
            [ObservableProperty] private DateTime createdModifiedDate;
            [ObservableProperty] private double averageRating;
            [ObservableProperty] private int errorCount;
            [ObservableProperty] private int dtcCount;
        }
    }
}
