using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using global::CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.ViewModels;

public partial class MainViewModel : ObservableObject, IDisposable
{
    public ModuleViewModel? SelectedModule
    {
        get => selectedModule2;
        set => SetProperty(ref selectedModule2, value);
    }

    public ObservableCollection<BrandViewModel> Brands
    {
        get => visibleBrands;
        set => SetProperty(ref visibleBrands, value);
    }

    public ObservableCollection<BrandViewModel> FilteredBrands
    {
        get => brandCache;
        set => SetProperty(ref brandCache, value);
    }

    private string moduleSearchText = string.Empty;

    public string ModuleSearchText
    {
        get => moduleSearchText;
        set
        {
            // The default string comparer is ordinal, so only an actual text change passes;
            // assigning the same text raises no events and does not run the hook.
            if (!EqualityComparer<string>.Default.Equals(moduleSearchText, value))
            {
                OnPropertyChanging();
                moduleSearchText = value;
                // The hook runs after the field holds the new value but before PropertyChanged, so
                // listeners are notified only once the hook has run.
                OnModuleSearchTextChanged(value);
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// With no implementing part, the compiler removes this declaration and the call in the setter.
    /// </summary>
    partial void OnModuleSearchTextChanged(string value);

    public bool IsModulePanelExpanded
    {
        get => isModulePanelExpanded;
        set => SetProperty(ref isModulePanelExpanded, value);
    }

    public int FilteredModulesCount
    {
        get => brandCount;
        set => SetProperty(ref brandCount, value);
    }

    public int TotalModulesCount
    {
        get => totalModuleCount;
        set => SetProperty(ref totalModuleCount, value);
    }

    public ObservableCollection<DtcErrorViewModel> DtcErrors
    {
        get => dtcErrorList;
        set => SetProperty(ref dtcErrorList, value);
    }

    public ObservableCollection<string> Messages
    {
        get => statusMessages;
        set => SetProperty(ref statusMessages, value);
    }

    public ObservableCollection<string> EcologyFeatures
    {
        get => ecologyFeatureList;
        set => SetProperty(ref ecologyFeatureList, value);
    }

    public ObservableCollection<string> PremiumFeatures
    {
        get => premiumFeatureList;
        set => SetProperty(ref premiumFeatureList, value);
    }

    /// <summary>
    /// Basic applies until a subscription level is assigned.
    /// </summary>
    public SubscriptionType UserSubscriptionType
    {
        get => subscriptionLevel;
        set => SetProperty(ref subscriptionLevel, value);
    }

    public bool SaveEnabled
    {
        get => isBusy;
        set => SetProperty(ref isBusy, value);
    }

    public ProcessingResult CurrentProcessingResult
    {
        get => lastProcessingResult;
        set => SetProperty(ref lastProcessingResult, value);
    }

    public string DtcSearchText
    {
        get => serialNumber;
        set => SetProperty(ref serialNumber, value);
    }

    public string DtcSearchResultsSummary
    {
        get => diagnosticSummary;
        set => SetProperty(ref diagnosticSummary, value);
    }

    public bool IsLoading
    {
        get => isDtcSearchActive;
        set => SetProperty(ref isDtcSearchActive, value);
    }

    /// <summary>
    /// This text is shown until the first status update replaces it.
    /// </summary>
    public string LoadingStatus
    {
        get => lastErrorText;
        set => SetProperty(ref lastErrorText, value);
    }

    public bool IsFileSaved
    {
        get => hasSelectedDtc;
        set => SetProperty(ref hasSelectedDtc, value);
    }

    public DtcErrorViewModel FirstMatchingDtcError
    {
        get => selectedDtcError;
        set => SetProperty(ref selectedDtcError, value);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // A finalizer, if a derived type adds one, has nothing left to do after explicit disposal.
        GC.SuppressFinalize(this);
    }

    protected internal void OnApplicationClosing()
    {
        // Closing and Exit can both arrive; the lock and flag let only the first call end the
        // session and run Cleanup.
        // The check and set happen together under the lock, so if two callers race only the first
        // one runs the cleanup and later calls return at once.
        lock (syncRoot)
        {
            if (isInitialized)
                return;

            isInitialized = true;
        }

        // The session is ended only with an access token and a non-zero user id.
        if (authenticationService?.AccessToken != null && (authenticationService.CurrentUser?.Id ?? 0) != 0)
        {
            // The task is discarded, so Cleanup runs without waiting for it, and anything it
            // throws is swallowed inside.
            // Runs on the thread pool and is not awaited, so closing the window does not wait
            // on it; it may still be running when the synchronous cleanup below starts.
            _ = Task.Run(async () =>
            {
                try
                {
                    await authenticationService.ResetSessionAsync();
                }
                catch (Exception)
                {
                }
            });
        }

        // Then cleanup other resources synchronously
        Cleanup();
    }
}
