using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.ViewModels;
using System;
using System.Windows.Controls;

namespace PritaTia.Views
{
    [ObservableObject]
    public partial class CountdownConfirmationDialog : UserControl
    {
        private readonly int _totalSeconds;
        private DateTime _endTime;

        public CountdownConfirmationDialog()
        {
            _totalSeconds = 60; // Fixed 60 seconds
            Title = $"{_totalSeconds} Sn";
            Message = string.Empty;
            ResellerColorStyle = _MELO("Color.ResellerBottom60s");
            YesButtonText = _MELO("Button.Marka60s");
            NoButtonText = _MELO("Button.CLOSE");
            
            InitializeComponent();
            DataContext = this;
            
            RemainingSeconds = _totalSeconds;
            _endTime = DateTime.Now.AddSeconds(_totalSeconds);
            
            // Create and start timer to update UI
            _timer = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            _timer.Tick += CountdownTimer_Tick;
            _timer.Start();
        }
        
        private void CountdownTimer_Tick(object sender, EventArgs e)
        {
            var remaining = _endTime - DateTime.Now;
            
            if (remaining.TotalSeconds <= 0)
            {
                _timer.Stop();
                // Close the dialog after countdown
                MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(false, null);
                return;
            }
            
            RemainingSeconds = (int)Math.Ceiling(remaining.TotalSeconds);
            ProgressValue = (remaining.TotalSeconds / _totalSeconds) * 100;
            IsUrgent = RemainingSeconds <= 3;
        }
        
        /// <summary>
        /// Stand-in for the missing text lookup behind these keys: like the holders in
        /// HiddenTextHolders.cs it decodes nothing and hands the key back unchanged.
        /// </summary>
        private static string _MELO(string key) => key;
        
        [ObservableProperty]
        private string title;
        
        [ObservableProperty]
        private string message;
        
        [ObservableProperty]
        private string resellerColorStyle;
        
        [ObservableProperty]
        private string yesButtonText;

        [ObservableProperty]
        private string noButtonText;

        [ObservableProperty]
        private int remainingSeconds = 10;

        [ObservableProperty]
        private double progressValue = 100;

        [ObservableProperty]
        private bool isUrgent;
    }
}
