/*
 * Code-behind for a confirmation dialog that can answer yes on its own after a few seconds:
 * StartCountdown starts a DispatcherTimer that, when it runs out, closes the hosting DialogHost with
 * true; the close handler ends it with false instead. Cleanup must be called once the dialog has
 * closed, to stop the timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Views
{
    public partial class CountdownConfirmationDialog : UserControl
    {
        private DispatcherTimer? _timer;
        /// <summary>
        /// Ticks left before the automatic yes. The count starts at construction, so time before
        /// the dialog is shown also counts: from 3 at one-second intervals, the third tick, about
        /// three seconds after construction, brings it to 0.
        /// </summary>
        private int _remainingSeconds = 3;

        private void StartCountdown()
        {
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            
            _timer.Tick += (sender, e) =>
            {
                _remainingSeconds--;
                if (_remainingSeconds <= 0)
                {
                    // Stopping first keeps a later tick from trying to close the dialog a second
                    // time; closing with true makes the awaiting DialogHost.Show return true.
                    _timer?.Stop();
                    DialogHost.CloseDialogCommand.Execute(true, null);
                }
            };
            
            _timer.Start();
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            DialogHost.CloseDialogCommand.Execute(false, null);
        }
    }
}
