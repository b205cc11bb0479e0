/*
 * Starts the app as a single instance, installs global exception handlers and opens the main
 * window. A second launch releases its setup lock, hands focus to the first instance and shuts
 * down before any handler is hooked. The main view model registers itself through SetMainViewModel
 * so the exit and fatal-error paths can call its closing hook, and both paths cope with it never
 * being set. On exit the revision watcher is stopped and the process is ended explicitly.
 */
using System;
using System.Windows;
using PritaTia.Services;
using PritaTia.ViewModels;

namespace PritaTia
{
    /// <summary>
    /// App
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null until SetMainViewModel is called, hence the null-conditional calls below.
        /// </summary>
        private MainViewModel? _mainViewModel;

        protected override void OnStartup(StartupEventArgs e)
        {
            AddDebugExceptionHandlers();
            base.OnStartup(e);

            // A later instance stops here, before exception handlers or windows exist.
            if (!SingleInstanceManager.Instance.TryClaimFirstInstance())
            {
                SetupResourceGuard.ReleaseInstanceLock();
                SingleInstanceManager.Instance.ActivateFirstInstance();
                this.Shutdown();
                return;
            }

            ApplicationRuntimePreferences.ApplyColorModePreference();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            this.DispatcherUnhandledException += Current_DispatcherUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // Application Shutdown behandeln
            this.Exit += Current_Exit;

            new PritaTia.Views.MainView().Show();
        }

        /// <summary>
        /// Setzt das MainViewModel für den sauberen Shutdown.
        /// </summary>
        public void SetMainViewModel(MainViewModel viewModel)
        {
            _mainViewModel = viewModel;
        }

        private void Current_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // Rufe OnApplicationClosing auf, falls das MainViewModel noch existiert
                _mainViewModel?.OnApplicationClosing();
            }
            catch (Exception)
            {
                // Beim Exit keine Fehlermeldungen mehr anzeigen
                // Die Anwendung wird ohnehin geschlossen
            }
            finally
            {
                RevisionWatcherManager.Instance.StopAndCleanupToken();
                // Runs even if the closing hook threw, forcing the process to end with code 0.
                Environment.Exit(0);
            }
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show(
                $"{(e.ExceptionObject as Exception)?.Message}"
                , "CurrentDomain_UnhandledException"
                , MessageBoxButton.OK
                , MessageBoxImage.Error);

            // The closing hook runs only when the runtime is about to terminate; otherwise the
            // message box is the only reaction.
            if (e.IsTerminating)
            {
                _mainViewModel?.OnApplicationClosing();
                Environment.Exit(1);
            }
        }

        private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            MessageBox.Show($"{e.Exception.Message}", "Current_DispatcherUnhandledException", MessageBoxButton.OK, MessageBoxImage.Error);
            // Marking it handled keeps the app running after a UI-thread exception.
            e.Handled = true;
        }

        private void TaskScheduler_UnobservedTaskException(object? sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
        {
            // Swallowed silently, with no message shown.
            e.SetObserved();
        }

        public static void ShutdownApplication()
        {
            try
            {
                // Invoke marshals Shutdown onto the UI thread so this can be called from any
                // thread; any failure falls back to a hard exit.
                Current.Dispatcher.Invoke(() => Current.Shutdown());
            }
            catch (Exception)
            {
                Environment.Exit(0);
            }
        }
    }
}
