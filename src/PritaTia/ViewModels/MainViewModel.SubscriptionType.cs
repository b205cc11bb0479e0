/*
 * Declares the subscription levels inside the main view model. Basic and None share one value, so
 * they compare equal and a switch cannot have a case for each.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Threading;
using PritaTia.Models;
using PritaTia.Services;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        public enum SubscriptionType
        {
            /// <summary>
            /// Values run 0 to 3 in declaration order, so an unset field of this type holds
            /// Standard, not None.
            /// </summary>
            Standard,
            Premium,
            PremiumHpPlus,
            // No valid subscription; Basic is the same level under its other name.
            None,
            Basic = None
        }
    }
}
