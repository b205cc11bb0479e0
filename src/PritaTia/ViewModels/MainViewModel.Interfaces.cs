/*
 * Connects the view model's small internal interfaces to its own properties and to the DTC rows,
 * and ends named processes. Each explicit member only reads or writes one existing property, so a
 * cast to an interface changes that same state. Process names lose their ".exe" ending before any
 * lookup, and CheckProcessesAsync decides success from a fresh check after its kill attempts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Models;

namespace PritaTia.ViewModels
{
    // The view model's closures (MainViewModel.Closures.cs) and commands reach these members
    // through casts; each interface is implemented by the class the cast targets.
    internal interface IUnreadCounter { int GetUnreadCount(); }
    internal interface IReadStateWriter { void SetUnreadCount(int count); }
    internal interface INotificationHost { ObservableCollection<NotificationItem> GetRecentNotifications(); }
    internal interface IDtcErrorHost { ObservableCollection<MainViewModel.DtcErrorViewModel> GetDtcErrors(); }
    internal interface IEcologyFeatureSource { ObservableCollection<string> GetEcologyFeatures(); }
    internal interface IPremiumFeatureSource { ObservableCollection<string> GetPremiumFeatures(); }
    internal interface IResultMessageHost { ObservableCollection<string> GetResultMessages(); }
    internal interface IWarningHost { void SetHasWarning(bool value); }
    internal interface IDtcDescriber { string DescribeDtc(string code); }
    internal interface IDtcTextTarget { void SetDescription(string description); }
    internal interface IDtcHighlightTarget { void SetIsHighlighted(bool value); }
    internal interface IDtcFilterTarget { void SetIsSelected(bool value); }

    public partial class MainViewModel : IUnreadCounter, IReadStateWriter, INotificationHost, IDtcErrorHost,
        IEcologyFeatureSource, IPremiumFeatureSource, IResultMessageHost, IWarningHost, IDtcDescriber
    {
        /// <summary>
        /// Holds only ".exe", so StripSuffix removes no other ending.
        /// </summary>
        private static readonly List<string> ProcessSuffixes = new() { ".exe" };

        int IUnreadCounter.GetUnreadCount() => UnreadTicketsCount;
        void IReadStateWriter.SetUnreadCount(int count) => UnreadTicketsCount = count;
        ObservableCollection<NotificationItem> INotificationHost.GetRecentNotifications() => ModuleNews;
        ObservableCollection<DtcErrorViewModel> IDtcErrorHost.GetDtcErrors() => DtcErrors;
        ObservableCollection<string> IEcologyFeatureSource.GetEcologyFeatures() => EcologyFeatures;
        ObservableCollection<string> IPremiumFeatureSource.GetPremiumFeatures() => PremiumFeatures;
        ObservableCollection<string> IResultMessageHost.GetResultMessages() => Messages;
        /// <summary>
        /// A warning sets HasError, so warnings and errors share one flag.
        /// </summary>
        void IWarningHost.SetHasWarning(bool value) => HasError = value;

        /// <summary>
        /// The server sends each DTC with its text; it is shown as it comes.
        /// </summary>
        string IDtcDescriber.DescribeDtc(string code) => code;

        /// <summary>
        /// A process name without its ".exe" ending, as Process.GetProcessesByName expects it.
        /// </summary>
        public string StripSuffix(string value)
        {
            // Example: "Tool.exe" becomes "Tool", the form Process.GetProcessesByName matches.
            return new SuffixStripper { suffixes = ProcessSuffixes }.StripMatchingSuffix(value);
        }

        private bool IsProcessRunning(string processName)
        {
            return Process.GetProcessesByName(StripSuffix(processName)).Length > 0;
        }

        /// <summary>
        /// Ends the named processes; true when none of them is still running.
        /// </summary>
        private async Task<bool> CheckProcessesAsync(List<string> processNames)
        {
            // An empty list kills nothing and returns true.
            foreach (var processName in processNames)
            {
                foreach (var process in Process.GetProcessesByName(StripSuffix(processName)))
                {
                    try
                    {
                        // A process that has already exited or cannot be ended throws. The empty
                        // catch skips it and goes on with the rest.
                        process.Kill();
                        // Waiting for exit keeps the final check from seeing a process that is
                        // still shutting down.
                        await process.WaitForExitAsync();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Queries each name again instead of trusting the kills, so a process that survived or
            // started again makes the result false.
            return !processNames.Any(IsProcessRunning);
        }

        private sealed partial class RetryContext
        {
            /// <summary>
            /// Both fields start as null! and must be set before the retry uses them.
            /// </summary>
            public MainViewModel owner = null!;
            public Func<Task<bool>> attempt = null!;

            private partial struct ReconnectStateMachine
            {
                public int State;
                public RetryContext Closure;
                public AsyncTaskMethodBuilder<bool> Builder;
                public TaskAwaiter<bool> Awaiter;
                public bool WasLoading;
            }
        }

        public partial class DtcErrorViewModel : IDtcTextTarget, IDtcHighlightTarget, IDtcFilterTarget
        {
            /// <summary>
            /// The DTC line as the server sent it; the grid shows it as Code.
            /// </summary>
            public string Description => Code;

            /// <summary>
            /// Description is computed from Code, so this setter changes what the grid shows.
            /// </summary>
            void IDtcTextTarget.SetDescription(string description) => Code = description;
            void IDtcHighlightTarget.SetIsHighlighted(bool value) => IsHighlighted = value;
            void IDtcFilterTarget.SetIsSelected(bool value) => IsSelected = value;
        }
    }
}
