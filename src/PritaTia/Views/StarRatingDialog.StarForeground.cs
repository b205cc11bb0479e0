/*
 * Sets each of the five stars gold when Rating reaches its position and grey otherwise, giving the
 * same result as UpdateStarAppearance with the brushes written inline.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PritaTia.Views
{
    public partial class StarRatingDialog : UserControl
    {
        private void UpdateStarUI()
        {
            Star1.Foreground = Rating >= 1 ? Brushes.Gold : Brushes.Gray;
            Star2.Foreground = Rating >= 2 ? Brushes.Gold : Brushes.Gray;
            Star3.Foreground = Rating >= 3 ? Brushes.Gold : Brushes.Gray;
            Star4.Foreground = Rating >= 4 ? Brushes.Gold : Brushes.Gray;
            Star5.Foreground = Rating >= 5 ? Brushes.Gold : Brushes.Gray;
        }
    }
}
