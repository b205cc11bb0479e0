/*
 * Refreshes the main view model's module catalogue from the authentication service's module-update
 * check. It rebuilds the brand-grouped list, its filtered copy, the counters and the recently
 * added list. If the error text contains a formatted marker string, it re-runs sign-in and stops
 * there. If recent modules are newer than the last-seen time in user settings and the main window
 * is not minimized, it lists them in an information dialog and saves the newest date so they are
 * not announced again.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Helpers;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.Properties;
using PritaTia.Views;
using Microsoft.Win32;
using MaterialDesignThemes.Wpf;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace PritaTia.ViewModels
{
public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// IsLoading is raised at the start and is cleared in the finally block on every exit path,
        /// including the early return after sign-in and any thrown exception.
        /// </summary>
        private async Task CheckModuleUpdates()
        {
            IsLoading = true;
            try
            {
                var result = await authenticationService.CheckForModuleUpdates();
                // A failed result with a null errorMessage skips the marker check and reaches the
                // error dialog below.
                var (success, modules, updateInfo, errorMessage) = result;
                if (!success && errorMessage != null)
                {
                    // The marker text comes from a constant-table entry and is passed by ref to
                    // FormatMessage with two arguments, so the formatted result replaces it before
                    // the case-insensitive Contains check.
                    string cacheErrorMarker = (string)(ConstantText)183;
                    Module1.FormatMessage(ref cacheErrorMarker, new object[] { "", 16090 });
                    if (errorMessage.Contains(cacheErrorMarker, StringComparison.OrdinalIgnoreCase))
                    {
                        // Returning here skips both the list rebuild and the error dialog.
                        await SignInAgainAsync(errorMessage, false);
                        return;
                    }
                }

                // A successful result with an empty or null module list still falls through to the
                // error dialog.
                if (success && modules != null && modules.Any())
                {
                    // Mevcut listeyi temizle
                    Brands.Clear();

                    // Modülleri marka/model sırasına göre sırala
                    modules.Sort((m1, m2) => {
                        // The comparison is ordinal, so it goes by character code: "Zeta" sorts
                        // before "audi" because uppercase letters come before lowercase ones.
                        int brandCompare = string.Compare(m1.Brand, m2.Brand, StringComparison.Ordinal);
                        if (brandCompare != 0) return brandCompare;
                        return string.Compare(m1.ECU, m2.ECU, StringComparison.Ordinal);
                    });

                    // GroupBy keeps the order in which keys first appear, so brands come out
                    // sorted and each group's ECUs stay in their sorted order.
                    var groupedModules = modules.GroupBy(m => m.Brand);
                    foreach (var group in groupedModules)
                    {
                        var brandVM = new BrandViewModel(group.Key);
                        foreach (var module in group)
                        {
                            brandVM.Ecus.Add(new ModuleViewModel
                            {
                                Id = module.Id,
                                Brand = module.Brand,
                                Ecu = module.ECU,
                                MethodName = module.MethodName,
                                ToolTip = module.ToolTip,
                                AverageRating = module.AverageRating,
                                VotesCount = module.VotesCount,
                                SuccessfulSaves = module.SuccessfulSaves,
                                CreatedModifiedDate = module.CreatedModifiedDate
                            });
                        }
                        Brands.Add(brandVM);
                    }

                    // Modül sayısını göster
                    TotalModulesCount = modules.Count;

                    // Filtrelenmiş modül listesini tüm modüllerle başlat
                    FilteredBrands = new ObservableCollection<BrandViewModel>(Brands);
                    // FilteredBrands is a separate collection holding the same BrandViewModel
                    // instances, so filtering can drop brands without changing Brands.
                    FilteredModulesCount = TotalModulesCount;
                    
                    // Arama kutusunu temizle
                    ModuleSearchText = string.Empty;

                    // Yeni eklenen modülleri takip et
                    if (updateInfo != null)
                    {
                        // Yeni eklenen modüllerin sayısı
                        RecentModulesCount = updateInfo.Count;
                        
                        if (updateInfo.Modules != null)
                        {
                            RecentModules = new ObservableCollection<RecentModuleInfo>(
                                updateInfo.Modules.Select(m => new RecentModuleInfo
                                {
                                    Brand = m.Brand,
                                    Ecu = m.ECU,
                                    CreatedModifiedDate = m.CreatedModifiedDate
                                }));
                        }
                    }
                    else
                    {
                        RecentModulesCount = 0;
                        RecentModules = new ObservableCollection<RecentModuleInfo>();
                    }

                    // En yeni modülün tarihini bul
                    DateTime latestDate = DateTime.MinValue;
                    if (RecentModules.Count > 0)
                    {
                        // If there are no recent modules, latestDate stays DateTime.MinValue,
                        // which can never exceed the stored timestamp, so no notification is
                        // shown.
                        latestDate = RecentModules.Max(m => m.CreatedModifiedDate);
                    }
                    
                    // Kullanıcı son gördüğü modülden daha yeni modüller var mı?
                    bool hasNewModules = RecentModulesCount > 0 && 
                                       latestDate > Settings.Default.LastSeenModuleUpdateUtc;

                    // Clearing IsLoading here ends the loading state before the awaited dialog
                    // appears, not after the user dismisses it.
                    IsLoading = false;

                    // When the window is minimized, no dialog is shown and the timestamp is not
                    // saved, so the same modules are announced on a later check.
                    if (hasNewModules && !IsMainWindowMinimized())
                    {
                        // Bildirim mesajı hazırla
                        var sb = new StringBuilder();
                        sb.AppendLine($"{RecentModulesCount} yeni modül son 7 günde eklendi:");
                        sb.AppendLine();

                        foreach (var module in RecentModules)
                        {
                            sb.AppendLine($"• {module.DisplayText}");
                        }

                        await dialogService.ShowMessageAsync(
                            "Yeni Modül",
                            sb.ToString(),
                            MessageType.Information);

                        // Son kontrol tarihini kaydet
                        Settings.Default.LastSeenModuleUpdateUtc = latestDate;
                        // Save persists the timestamp across restarts; without it, the assignment
                        // lasts only for the current session.
                        Settings.Default.Save();
                    }
                }
                else
                {
                    // A null errorMessage concatenates as an empty string, leaving only the fixed
                    // prefix in the dialog.
                    await dialogService.ShowMessageAsync(
                        "Modül Kontrolü", 
                        "Modüller kontrol edilirken hata oluştu: " + errorMessage, 
                        MessageType.Error);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
