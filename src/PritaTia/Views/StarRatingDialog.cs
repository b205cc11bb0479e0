#nullable disable
#pragma warning disable
namespace PritaTia.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CommunityToolkit.Mvvm.ComponentModel;
    using MaterialDesignThemes.Wpf;

    [global::CommunityToolkit.Mvvm.ComponentModel.ObservableObject]
    public partial class StarRatingDialog : System.Windows.Controls.UserControl
    {
        [global::CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        string title;
        [global::CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        int rating;
        [global::CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        string resellerColorStyle;
        public StarRatingDialog()
        {
            title = "Rate Your Experience";
            resellerColorStyle = "[255,68,128,255]";
            InitializeComponent();
            DataContext = this;
        }
        private void Star_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is MaterialDesignThemes.Wpf.PackIcon star)
            {
                if (int.TryParse(star.Tag?.ToString(), out int ratingValue))
                {
                    this.Rating = ratingValue;
                }
            }
        }
        private void UpdateStarAppearance()
        {
            Star1.Foreground = (Rating >= 1) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star2.Foreground = (Rating >= 2) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star3.Foreground = (Rating >= 3) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star4.Foreground = (Rating >= 4) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star5.Foreground = (Rating >= 5) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
        }

        partial void OnRatingChanged(int value)
        {
            UpdateStarAppearance();
        }
    }
}
#pragma warning restore
#nullable restore
