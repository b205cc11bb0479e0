/*
 * Handles three session outcomes. One is reporting the current session after the user confirms.
 * Another is the handler for detected forbidden processes, which prompts, tries to remove them
 * through CheckProcessesAsync and otherwise shuts the application down. The last is the handler
 * for a terminated session, which shows a message and then shuts down. The two event handlers are
 * async void, so whatever raises them does not wait for their dialogs.
 */
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Models;
using PritaTia.Services;
using Newtonsoft.Json;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// The toolkit generates SelfDisposeCommand from this method, and the ProcessingResult is
        /// the command parameter.
        /// </summary>
        [RelayCommand]
        private async Task SelfDispose(ProcessingResult result)
        {
            Boolean confirm = await dialogService.ShowConfirmationAsync("确认", "确定不再报告 " + result.ErrorMessage);
            if (confirm)
            {
                try
                {
                    // The heartbeat is sent inside the try, so if it throws, the user sees the
                    // same failure dialog as for a failed report.
                    if (!string.IsNullOrEmpty(result.MethodName))
                    {
                        await authenticationService.SendMethodHeartbeatAsync(result.MethodName);
                    }
                    IsLoading = true;
                    var (success, errorMessage) = await authenticationService.ReportCurrentSessionAsync();
                    IsLoading = false;
                    if (success)
                    {
                        await dialogService.ShowMessageAsync("成功", "报告已提交", MessageType.Success);
                    }
                    else
                    {
                        await dialogService.ShowMessageAsync("错误", "提交失败: " + errorMessage, MessageType.Error);
                    }
                }
                catch
                {
                    // The report call can throw before IsLoading is reset above, so it is reset
                    // again here.
                    IsLoading = false;
                    await dialogService.ShowMessageAsync("错误", "提交失败", MessageType.Error);
                }
            }

            // This step runs whether or not the user confirmed. It acts on
            // CurrentProcessingResult, not on the parameter.
            CurrentProcessingResult?.ClearFlags();
            HandleProcessingResult(CurrentProcessingResult);
        }

        private async void OnForbiddenProcessDetected(object? sender, ForbiddenProcessDetectedEventArgs e)
        {
            // The list is split on commas, trimmed, and blank entries are dropped; for example, "
            // a.exe, ,b.exe" gives ["a.exe", "b.exe"]. An empty list shuts the application down
            // without asking.
            var forbiddenProcess = e.ProcessName.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
            if (!forbiddenProcess.Any())
            {
                App.ShutdownApplication();
                return;
            }
            // Each name is wrapped in corner brackets for display, as in 「a.exe」,「b.exe」.
            var processNames = string.Join(",", forbiddenProcess.Select(p => $"「{p}」"));

            bool confirm = await dialogService.ShowConfirmationAsync("提示", $"检测到异常程序 {processNames}，是否删除？");
            if (!confirm)
            {
                // 如果用户拒绝删除，直接退出程序
                App.ShutdownApplication();
                return;
            }
            // Only a successful removal lets the application keep running.
            if (await CheckProcessesAsync(forbiddenProcess))
            {
                await dialogService.ShowMessageAsync("成功", "异常程序已删除", MessageType.Success);
                return;
            }
            // Names that are still running are listed for the user. The application then shuts
            // down, even when none are still running.
            var runningForbiddenProcesses = forbiddenProcess.Where(IsProcessRunning).ToList();
            if (runningForbiddenProcesses.Any())
            {
                var processDescription = string.Join(",", runningForbiddenProcesses.Select(p => $"「{p}」"));
                await dialogService.ShowMessageAsync("错误", $"无法删除 {processDescription} ，请重启本程序", MessageType.Error);
            }
            App.ShutdownApplication();
        }

        private async void OnSessionTerminated()
        {
            // The message is awaited, so shutdown waits until the user closes the dialog.
            await dialogService.ShowMessageAsync("错误", "会话已失效，程序即将退出", MessageType.Error);
            App.ShutdownApplication();
        }
    }
}
