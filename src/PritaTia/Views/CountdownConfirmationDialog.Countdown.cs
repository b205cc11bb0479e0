/*
 * Shows a confirmation dialog that counts down and closes itself with a false result when time
 * runs out. The constructor sets default texts, binds the control to itself, fixes a deadline and
 * starts a 100 ms timer. Each tick recomputes the seconds left, the progress and the urgency from
 * that deadline. Cleanup stops the timer.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MaterialDesignThemes.Wpf;
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PritaTia.Views
{
    /// <summary>
    /// Confirmation dialog with countdown timer and progress bar
    /// </summary>
    public partial class CountdownConfirmationDialog : UserControl
    {
        private readonly DispatcherTimer _countdownTimer;
        private readonly int _countdownStartSeconds;
        private DateTime _countdownEndTime;

        public CountdownConfirmationDialog(int countdownSeconds = 60)
        {
            _countdownStartSeconds = countdownSeconds;
            
            Title = "Deleting Computer";
            Message = "";

            // default btn text
            YesButtonText = "Yes";
            NoButtonText = "No";

            InitializeComponent();
            // Bindings resolve against this control's own properties, such as RemainingSeconds and
            // ProgressValue.
            DataContext = this;

            RemainingSeconds = _countdownStartSeconds;
            _countdownEndTime = DateTime.Now;
            // The field holds the deadline, so each tick measures time left
            // against the clock, and late ticks cause no drift.
            _countdownEndTime = _countdownEndTime.AddSeconds(_countdownStartSeconds);

            // create timer fo the countdown
            _countdownTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            _countdownTimer.Tick += CountdownTimer_Tick;
            _countdownTimer.Start();
        }

        private void CountdownTimer_Tick(object? sender, EventArgs e)
        {
            var timeLeft = _countdownEndTime - DateTime.Now;
            var remaining = timeLeft.TotalSeconds;

            if (remaining <= 0)
            {
                // Countdown finished
                _countdownTimer.Stop();
                DialogHost.CloseDialogCommand.Execute(false, null);
            }
            else
            {
                // Ceiling rounds up, so 2.3 s left shows 3, and 0 is never shown.
                RemainingSeconds = (int)Math.Ceiling(remaining);
                // Percent of time still left: 15 s of 60 gives 25.
                ProgressValue = (remaining / _countdownStartSeconds) * 100;
                IsUrgent = RemainingSeconds <= 3;
            }
        }

        /// <summary>
        /// Stops the timer so no later tick can close the dialog after it has gone.
        /// </summary>
        public void Cleanup()
        {
            _countdownTimer?.Stop();
        }
    }
}
