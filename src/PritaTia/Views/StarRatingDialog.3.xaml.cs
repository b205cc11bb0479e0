using CommunityToolkit.Mvvm.ComponentModel;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace PritaTia.Views
{
    [ObservableObject]
    public partial class StarRatingDialog : UserControl
    {

        [ObservableProperty]
        private string? title = "GİZLİ B90B083FD_B018_4E55_8EF5_1AC4F94699E1";
        [ObservableProperty]
        private int rating = 0;
        [ObservableProperty]
        private string? resellerColorStyle = "GİZLİ 16E879313_454B_4AE2_A357_752F1EC3CD26";

        public StarRatingDialog()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void Star_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is PackIcon star)
            {
                if (int.TryParse(star.Tag?.ToString(), out int value))
                {
                    Rating = value;
                }
            }
        }

        partial void OnRatingChanged(int value)
        {
            UpdateStarUI();
        }

        private void UpdateStarUI()
        {
            FirstStar.Foreground = Rating >= 1 ? Brushes.Gold : Brushes.Gray;
            SecondStar.Foreground = Rating >= 2 ? Brushes.Gold : Brushes.Gray;
            ThirdStar.Foreground = Rating >= 3 ? Brushes.Gold : Brushes.Gray;
            FourthStar.Foreground = Rating >= 4 ? Brushes.Gold : Brushes.Gray;
            FifthStar.Foreground = Rating >= 5 ? Brushes.Gold : Brushes.Gray;
        }
    }
}
