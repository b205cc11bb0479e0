/*
 * Adds three global exception hooks that only write to the debug output. Dispatcher and unobserved
 * task exceptions are marked handled or observed, so neither ends the process. Exceptions outside
 * the dispatcher are only logged.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using PritaTia.Services;

namespace PritaTia
{
    /// <summary>
    /// Logica de interaccion para App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void AddDebugExceptionHandlers()
        {
            // Manejar excepciones no controladas
            AppDomain.CurrentDomain.UnhandledException += (s, ex) =>
            {
                System.Diagnostics.Debug.WriteLine($"UNHANDLED EXCEPTION: {ex.ExceptionObject}");
            };
            
            DispatcherUnhandledException += (s, ex) =>
            {
                System.Diagnostics.Debug.WriteLine($"DISPATCHER EXCEPTION: {ex.Exception}");
                // Handled set to true stops WPF from ending the process, so the UI thread keeps
                // running after the logged exception.
                ex.Handled = true; // Evitar crash
            };
            
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, ex) =>
            {
                System.Diagnostics.Debug.WriteLine($"TASK EXCEPTION: {ex.Exception}");
                ex.SetObserved();
            };
        }
    }
}
