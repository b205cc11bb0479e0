/*
 * Part of MainViewModel holding small helpers: reload and refresh methods that delegate to
 * ApplyCurrentUser or ClearDtcSearch, a builder that replaces CurrentProcessingResult with an
 * empty restarted-file result, a busy-flag reset, and nested records plus a per-brand view model
 * for grouping modules.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Models;
using PritaTia.Services;
using System.Collections.ObjectModel;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// Static, so shared by every MainViewModel instance.
        /// </summary>
        private static readonly TimeSpan InactivityLimit = TimeSpan.FromMinutes(11);
        private static readonly TimeSpan RetryDelay = TimeSpan.FromSeconds(5);

        private void ReloadModules()
        {
            ApplyCurrentUser();
        }

        private void RefreshModules()
        {
            ClearDtcSearch();
        }

        private void BuildProcessingResult()
        {
            // Builds a fresh result with empty lists. The user id becomes an empty string when no
            // user is signed in, never a null.
            CurrentProcessingResult = new ProcessingResult
            {
                UserId = authenticationService.CurrentUser?.Id.ToString() ?? string.Empty,
                ProcFlags = ProcessingFlags.RestartedFile,
                Messages = [],
                LstDtcs = [],
                LstDtcsSelected = []
            };
        }

        private void ReloadBrands()
        {
            ApplyCurrentUser();
        }

        private void RefreshBrands()
        {
            ClearDtcSearch();
        }

        /// <summary>
        /// Clearing IsLoading and returning false lets a caller reset the flag and yield false in
        /// one expression.
        /// </summary>
        private bool ResetBusyFlag()
        {
            IsLoading = false;
            return false;
        }

        #region Supporting Classes

        /// <summary>
        /// Record equality compares these list references, not their contents, so two groups with
        /// equal items but separate lists are unequal.
        /// </summary>
        private sealed record ItemGroups(List<string> NotClosed, List<string> Restarted);

        private sealed record FilterState(string SelectedMethodName, string SearchText, string ExpandedBrand);

        public partial class BrandViewModel(string brand) : ObservableObject
        {
            /// <summary>
            /// Seeded from the constructor argument; the toolkit generates the notifying Brand
            /// property.
            /// </summary>
            [ObservableProperty]
            private string brand = brand;

            /// <summary>
            /// Each brand starts expanded with an empty module collection.
            /// </summary>
            [ObservableProperty]
            private ObservableCollection<ModuleViewModel> ecus = new ObservableCollection<ModuleViewModel>();

            [ObservableProperty]
            private bool isExpanded = true;
        }
        #endregion
    }
}
