/*
 * Colours the five star icons from Rating. Each star whose position the rating reaches gets the
 * primary brush, and the rest get the accent brush.
 */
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

    public partial class StarRatingDialog : System.Windows.Controls.UserControl
    {
        private void UpdateStarAppearance()
        {
            // Each star compares Rating with its own position. Rating 3 makes stars 1 to 3 gold
            // and stars 4 and 5 grey, 0 or less leaves all five grey, and 5 or more makes all five
            // gold.
            Star1.Foreground = (Rating >= 1) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star2.Foreground = (Rating >= 2) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star3.Foreground = (Rating >= 3) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star4.Foreground = (Rating >= 4) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
            Star5.Foreground = (Rating >= 5) ? PrimaryBrushProvider.GetPrimaryBrush() : AccentBrushProvider.GetAccentBrush();
        }
    }

    /// <summary>Brush of a chosen star: the gold the other star updates use.</summary>
    internal static class PrimaryBrushProvider
    {
        /// <summary>
        /// Each call returns the shared frozen Brushes.Gold, so no new brush is made for each star.
        /// </summary>
        public static System.Windows.Media.Brush GetPrimaryBrush() => System.Windows.Media.Brushes.Gold;
    }

    /// <summary>Brush of a star not chosen: the grey the other star updates use.</summary>
    internal static class AccentBrushProvider
    {
        public static System.Windows.Media.Brush GetAccentBrush() => System.Windows.Media.Brushes.Gray;
    }
}
#pragma warning restore
#nullable restore
