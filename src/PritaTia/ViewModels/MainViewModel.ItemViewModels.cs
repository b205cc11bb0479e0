/*
 * Defines the item view models nested in MainViewModel. ModuleViewModel holds a module's brand,
 * ECU, method name and tooltip, plus a rating summary that is rebuilt whenever its rating counters
 * change. DtcErrorViewModel holds a code with separate selection and highlight flags.
 * RecentModuleInfo is a plain record of brand, ECU and date that raises no change notifications.
 */
using PritaTia.Helpers;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.Views;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net.Http;
using System.Text.Unicode;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Interop;
using Forms = System.Windows.Forms;
using MaterialDesignThemes.Wpf;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using DateTime = System.DateTime;
using CommunityToolkit.Mvvm.Input;
using Application = System.Windows.Application;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Net.Security;
using System.Configuration.Internal;
using System.Windows.Controls;
using Configuration = System.Configuration.Configuration;
using System.Text.Json;
using System.Runtime.CompilerServices;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        public partial class ModuleViewModel : ObservableObject
        {
            /// <summary>
            /// There is no backing field, so the text is rebuilt on every read and bindings refresh
            /// only when the change hooks below raise a notification for it.
            /// </summary>
            public string RatingInfo
            {
                get
                {
                    // F1 rounds to one decimal, so an AverageRating of 87.25 shows as 87.3
                    // followed by a percent sign.
                    return $"評價 (投數: {VotesCount}, 成功率: {AverageRating:F1}% ,存檔次數:{SuccessfulSaves})";
                }
            }

            [ObservableProperty]
            private string brand = string.Empty;

            [ObservableProperty]
            private string ecu = string.Empty;

            [ObservableProperty]
            private string methodName = string.Empty;

            [ObservableProperty]
            private string toolTip = string.Empty;

            // 當 AverageRating 改變時觸發
            partial void OnAverageRatingChanged(double value)
            {
                // Without this raise the bound rating text would keep its old value, because
                // RatingInfo is computed rather than stored.
                OnPropertyChanged(nameof(RatingInfo));
            }

            // 當 VotesCount 改變時觸發
            partial void OnVotesCountChanged(int value)
            {
                OnPropertyChanged(nameof(RatingInfo));
            }

            // 當 SuccessfulSaves 改變時觸發
            partial void OnSuccessfulSavesChanged(int value)
            {
                OnPropertyChanged(nameof(RatingInfo));
            }
        }
        public partial class DtcErrorViewModel : ObservableObject
        {
            // 从方法ID筛选DTC的相关属性
            [ObservableProperty]
            private string code = string.Empty;

            /// <summary>
            /// Selection is independent of highlighting, so a code can be highlighted without being
            /// selected and the reverse.
            /// </summary>
            [ObservableProperty]
            private bool isSelected = false;

            // 用于高亮显示的属性（原始筛选结果）
            [ObservableProperty]
            private bool isHighlighted = false;
        }

        /// <summary>
        /// Setting a property after binding does not update the UI, because this class has no
        /// change notification.
        /// </summary>
        public class RecentModuleInfo
        {
            public string Brand { get; set; }
            public string Ecu { get; set; }
            public System.DateTime CreatedModifiedDate { get; set; }
            /// <summary>
            /// Interpolation renders null as empty, so a null Brand with Ecu "X" yields " - X".
            /// </summary>
            public string DisplayText => $"{Brand} - {Ecu}";
        }
    }
}
