/*
 * Holds the bindable state of a countdown confirmation dialog. The MVVM Toolkit source generator
 * turns each [ObservableProperty] field into a public property, such as Title from title, which
 * raises change notifications so the XAML bindings refresh whenever a value is set.
 */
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

        /// <summary>
        /// The generated setter raises a notification only when the new value differs, so setting
        /// RemainingSeconds to 10 again fires nothing.
        /// </summary>
        [ObservableProperty]
        private int remainingSeconds = 10;

        [ObservableProperty]
        private double progressValue = 100;

        [ObservableProperty]
        private bool isUrgent;
    }
}
