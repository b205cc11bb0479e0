/*
 * These helper classes nested in MainViewModel carry captured values into callbacks and async work
 * that read and update the view model's state. Each class gets its fields, usually an Owner
 * reference plus the values it needs, before its single method runs. The reconnect state machine
 * shows a reconnect prompt unless a dialog is already open, and clears the owner's IsLoading while
 * the prompt is up. The other helpers sync unread counts, route notifications, rebuild DTC error
 * rows from a ProcessingResult, strip line suffixes, match modules, and format per-process service
 * text. Several of them end by calling RefreshTicketsAsync or ApplyProcessingResult on the owner.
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
using PritaTia.Services;
using MaterialDesignThemes.Wpf;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        private sealed partial class RetryContext
        {
            private partial struct ReconnectStateMachine : IAsyncStateMachine
            {
                /// <summary>
                /// MoveNext runs once on entry and, if the prompt does not finish at once, again on
                /// resume. The first run uses any state other than 0. The resumed run enters with
                /// state 0, picks up the stored awaiter and goes on to read the result.
                /// </summary>
                void IAsyncStateMachine.MoveNext()
                {
                    int state = State;
                    RetryContext closure = Closure;
                    bool result;
                    try
                    {
                        // On resume, state 0 skips the dialog check, so dialogOpen stays false and
                        // control goes straight to the await branch.
                        bool dialogOpen = false;
                        if (state != 0)
                        {
                            string dialogId = (string)(StringConverter)170;
                            Module1.DecodeXor(ref dialogId, new object[] { (int)(ByteLiteralParser)4564, (char)0, (char)857, false });
                            // If a dialog with the decoded identifier is already open, no second
                            // prompt is shown and the task completes with false.
                            dialogOpen = DialogHost.IsDialogOpen(dialogId);
                            if (!dialogOpen)
                            {
                                // The current IsLoading value is saved in the state machine so the
                                // finally block can restore it once the prompt completes.
                                WasLoading = closure.owner.IsLoading;
                                closure.owner.IsLoading = false;
                            }
                        }
                        if (dialogOpen)
                        {
                            result = false;
                        }
                        else
                        {
                            try
                            {
                                TaskAwaiter<bool> awaiter;
                                if (state != 0)
                                {
                                    awaiter = closure.owner.dialogService.ShowReconnectAsync(closure.attempt).GetAwaiter();
                                    if (!awaiter.IsCompleted)
                                    {
                                        // State 0 is stored before the continuation is scheduled
                                        // so the next MoveNext takes the resume branch.
                                        state = 0;
                                        State = 0;
                                        Awaiter = awaiter;
                                        Builder.AwaitUnsafeOnCompleted(ref awaiter, ref this);
                                        // Returning here passes through the finally block with
                                        // state 0, so IsLoading is not restored and stays false
                                        // while the prompt is waiting.
                                        return;
                                    }
                                }
                                else
                                {
                                    // The stored awaiter is cleared, and the state is set to -1 so
                                    // the finally block below restores IsLoading.
                                    awaiter = Awaiter;
                                    Awaiter = default(TaskAwaiter<bool>);
                                    state = -1;
                                    State = -1;
                                }
                                result = awaiter.GetResult();
                            }
                            finally
                            {
                                // A negative state means the prompt has finished, either
                                // synchronously or after resume. This also holds when GetResult
                                // throws, so IsLoading is restored before the exception reaches
                                // the catch.
                                if (state < 0)
                                {
                                    closure.owner.IsLoading = WasLoading;
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // -2 marks the machine finished, and any exception, including one from
                        // ShowReconnectAsync, faults the returned task instead of escaping.
                        State = -2;
                        Builder.SetException(exception);
                        return;
                    }
                    State = -2;
                    Builder.SetResult(result);
                }

                [DebuggerHidden]
                void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
                {
                    Builder.SetStateMachine(stateMachine);
                }
            }
        }

        private sealed class MarkReadClosure
        {
            public int unread;
            public MainViewModel Owner;

            public MarkReadClosure()
            {
            }

            internal async Task MarkReadAndRefreshAsync()
            {
                // The comparison is made before the new count is written. For example, a current
                // count of 3 and a new value of 3 still update the stored count and the tray, but
                // skip the refresh.
                bool changed = unread != ((IUnreadCounter)Owner).GetUnreadCount();
                ((IReadStateWriter)Owner).SetUnreadCount(unread);
                // The tray count is updated whether or not the value changed.
                Owner.trayIcon.UpdateUnreadCount(unread);
                if (!changed)
                    return;

                await Owner.RefreshTicketsAsync();
            }
        }

        private sealed class NotificationClosure
        {
            public List<NotificationItem> items;
            public MainViewModel Owner;

            public NotificationClosure()
            {
            }

            internal async Task ProcessNotificationsAsync()
            {
                bool refreshNeeded = false;
                List<NotificationItem> ticketMessages = new List<NotificationItem>();

                // An urgent item raises a toast and forces a refresh, and is not also checked as a
                // ticket message. A ticket message is kept for balloons and pushed to the front of
                // the recent list. Items of any other kind are ignored.
                foreach (NotificationItem item in items)
                {
                    if (((IUrgentNotification)item).IsUrgent())
                    {
                        refreshNeeded = true;
                        Owner.ShowNotificationToast(item);
                    }
                    else if (((INotificationKind)item).IsTicketMessage())
                    {
                        ticketMessages.Add(item);
                        ((INotificationHost)Owner).GetRecentNotifications().Insert(0, item);
                        // New entries go in at index 0, so removing from the end drops the oldest
                        // ones until the count is within the decoded limit.
                        while (((INotificationHost)Owner).GetRecentNotifications().Count > (int)(SaltedKeyCode)"峦\uE316")
                        {
                            ((INotificationHost)Owner).GetRecentNotifications().RemoveAt(((INotificationHost)Owner).GetRecentNotifications().Count - 1);
                        }
                    }
                }

                // Balloons are requested even when no ticket messages were found, so the method
                // receives an empty list in that case.
                Owner.ShowNotificationBalloons(ticketMessages);

                if (!refreshNeeded)
                    return;

                await Owner.RefreshTicketsAsync();
            }
        }

        private sealed class TicketHolder
        {
            public TicketItem ticket;

            public TicketHolder()
            {
            }

            internal bool IsSameTicket(TicketItem t)
            {
                // The comparison is ordinal and case-sensitive, and two null Numbers count as
                // equal.
                return string.Equals(t.Number, ticket.Number);
            }
        }

        private sealed class ModuleNameFilter
        {
            public string methodName;
            public Func<ModuleViewModel, bool> Filter;

            public ModuleNameFilter()
            {
            }

            internal bool MatchesMethodName(ModuleViewModel m)
            {
                // Method names match regardless of case, using ordinal comparison.
                return string.Equals(m.MethodName, methodName, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class DtcErrorUpdater
        {
            public ProcessingResult result;
            public MainViewModel Owner;

            public DtcErrorUpdater()
            {
            }

            internal void RebuildDtcErrors()
            {
                // With no result, the DTC rows, the ecology and premium features, the messages and
                // the warning flag are all reset.
                if (result == null)
                {
                    ((IDtcErrorHost)Owner).GetDtcErrors().Clear();
                    ((IEcologyFeatureSource)Owner).GetEcologyFeatures().Clear();
                    ((IPremiumFeatureSource)Owner).GetPremiumFeatures().Clear();
                    ((IResultMessageHost)Owner).GetResultMessages().Clear();
                    ((IWarningHost)Owner).SetHasWarning(false);
                    return;
                }

                ((IDtcErrorHost)Owner).GetDtcErrors().Clear();
                // Codes and states are matched by index. ElementAtOrDefault gives the default
                // value when the state list is shorter. For example, with 3 codes and 2 states the
                // third row gets the default highlight.
                for (int i = 0; i < ((IDtcCodeSource)result).GetDtcCodes().Count; i++)
                {
                    string code = ((IDtcCodeSource)result).GetDtcCodes()[i];
                    string description = ((IDtcDescriber)Owner).DescribeDtc(code);
                    ObservableCollection<DtcErrorViewModel> errors = ((IDtcErrorHost)Owner).GetDtcErrors();
                    DtcErrorViewModel error = new DtcErrorViewModel();
                    ((IDtcTextTarget)error).SetDescription(description);
                    ((IDtcHighlightTarget)error).SetIsHighlighted(((IDtcStateSource)result).GetDtcStates().ElementAtOrDefault(i));
                    ((IDtcFilterTarget)error).SetIsSelected(false);
                    errors.Add(error);
                }

                // The owner applies the result only after the DTC rows are rebuilt and before the
                // message list is refilled.
                Owner.ApplyProcessingResult(result);
                ((IResultMessageHost)Owner).GetResultMessages().Clear();
                foreach (string message in ((IResultMessageSource)result).GetMessages())
                {
                    ((IResultMessageHost)Owner).GetResultMessages().Add(message);
                }
                ((IWarningHost)Owner).SetHasWarning(((IResultFlagsProvider)result).GetFlags().HasFlag(ProcessingFlags.Warning));
                // EmptyHandler runs last, after all of the owner's collections and the warning
                // flag have been updated.
                Owner.EmptyHandler();
            }
        }

        private sealed class ResultApplier
        {
            public MainViewModel Owner;
            public ProcessingResult result;

            public ResultApplier()
            {
            }

            internal void ApplyResult()
            {
                // Defers ApplyProcessingResult so the captured result can be applied later through
                // this holder's method.
                Owner.ApplyProcessingResult(result);
            }
        }

        private sealed class SuffixStripper
        {
            public List<string> suffixes;

            public SuffixStripper()
            {
            }

            internal string StripMatchingSuffix(string line)
            {
                foreach (string suffix in suffixes)
                {
                    // Suffixes are tried in list order and only the first match is removed. For
                    // example, a 10-character line ending in a 3-character suffix keeps its first
                    // 7 characters before TrimEndWhitespace is applied.
                    if (StringEndsWithChecker.EndsWithOrdinal(line, suffix, (StringComparison)(int)(ILongCodec)"569422627"))
                    {
                        return StringTrimmer.TrimEndWhitespace(StringSubstringer.SubstringOf(line, 0, StringLengthReader.GetLength(line) - StringLengthReader.GetLength(suffix)));
                    }
                }
                // A line with no matching suffix is returned unchanged.
                return line;
            }
        }

        private sealed class SearchState
        {
            public string search;

            public SearchState()
            {
            }
        }

        private sealed class ModuleSearchFilter
        {
            public bool brandMatches;
            public SearchState Search;

            public ModuleSearchFilter()
            {
            }

            internal bool MatchesSearch(ModuleViewModel ecu)
            {
                // A brand match short-circuits the other checks. A null Brand or MethodName is
                // treated as empty, and only the module side is lowercased, so Search.search is
                // matched exactly as stored. SearchState is a separate object, so filters that
                // share it see the same search text.
                return brandMatches
                    || (ecu.Brand ?? string.Empty).ToLowerInvariant().Contains(Search.search)
                    || (ecu.MethodName ?? string.Empty).ToLowerInvariant().Contains(Search.search);
            }
        }

        private sealed class ProcessReportState
        {
            public Dictionary<string, List<string>> services;

            public ProcessReportState()
            {
            }

            internal string FormatServiceKey(string p)
            {
                List<string> serviceNames;
                // A missing process key and an empty service list both take this path, which wraps
                // the name between two decoded strings.
                if (!services.TryGetValue(p, out serviceNames) || serviceNames.Count <= 0)
                {
                    string prefix = (string)(StringConverter)174;
                    Module1.DecodeXor(ref prefix, new object[] { 2743, 80, (char)19, 6, 936 });
                    string suffix = (string)(StringConverter)(int)(SaltedKeyCode)"峦\uE395";
                    Module1.DecodeXor(ref suffix, new object[] { "\0\u0004", 56, "વ䗋", (int)(SaltedKeyCode)"峦\uE32C" });
                    return string.Concat(prefix, p, suffix);
                }

                // The arguments give a literal length hint of 23 and two formatted parts: the
                // process name and the joined service names, placed between the decoded head,
                // middle and tail literals.
                DefaultInterpolatedStringHandler handler = new DefaultInterpolatedStringHandler(23, 2);
                string head = (string)(StringConverter)178;
                Module1.DecodeXor(ref head, new object[] { (char)29894, false, 16464, 5116 });
                handler.AppendLiteral(head);
                handler.AppendFormatted(p);
                string middle = (string)(StringConverter)(int)(ByteLiteralParser)181;
                Module1.DecodeXor(ref middle, new object[] { 1072, "\u00161yq", 12716, "\u0004Pú\"4\u0006", 299 });
                handler.AppendLiteral(middle);
                string separator = (string)(StringConverter)184;
                Module1.DecodeXor(ref separator, new object[] { "௲Áɿ", 2608 });
                handler.AppendFormatted(string.Join(separator, serviceNames));
                string tail = (string)(StringConverter)(int)(ILongCodec)"569422748";
                Module1.DecodeXor(ref tail, new object[] { 36649, false, 9710 });
                handler.AppendLiteral(tail);
                // ToStringAndClear returns the built text and releases the handler's buffer, so
                // the handler is not used again.
                return handler.ToStringAndClear();
            }
        }

        private sealed partial class KillProcessState
        {
            public string processName;

            public KillProcessState()
            {
            }
        }
    }
}
