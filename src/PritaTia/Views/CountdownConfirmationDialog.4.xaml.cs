using CommunityToolkit.Mvvm.ComponentModel;
using MaterialDesignThemes.Wpf;
using System;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PritaTia.Views
{
    [ObservableObject]
    public partial class CountdownConfirmationDialog : UserControl
    {
        private readonly DispatcherTimer _countdownTimer;
        private readonly int _totalSeconds;
        private DateTime _endTime;

        [ObservableProperty]
        private string title = "Confirm Action";

        [ObservableProperty]
        private string message = string.Empty;

        [ObservableProperty]
        private string resellerColorStyle = "Primary";

        [ObservableProperty]
        private string yesButtonText = "Yes";

        [ObservableProperty]
        private string noButtonText = "No";

        [ObservableProperty]
        private int remainingSeconds = 10;

        [ObservableProperty]
        private double progressValue = 100.0;

        [ObservableProperty]
        private bool isUrgent;

        public CountdownConfirmationDialog()
        {
            _totalSeconds = 60;
            InitializeComponent();
            DataContext = this;
            RemainingSeconds = _totalSeconds;
            _endTime = DateTime.Now.AddSeconds(_totalSeconds);

            _countdownTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            _countdownTimer.Tick += CountdownTimer_Tick;
            _countdownTimer.Start();
        }

        private void CountdownTimer_Tick(object? sender, EventArgs e)
        {
            var timeLeft = _endTime - DateTime.Now;

            if (timeLeft.TotalSeconds <= 0)
            {
                _countdownTimer.Stop();
                DialogHost.CloseDialogCommand.Execute(false, null);
                return;
            }

            RemainingSeconds = (int)Math.Ceiling(timeLeft.TotalSeconds);
            ProgressValue = (timeLeft.TotalSeconds / _totalSeconds) * 100.0;
            IsUrgent = RemainingSeconds <= 3;
        }

        public void Cleanup()
        {
            _countdownTimer?.Stop();
        }
    }
}
