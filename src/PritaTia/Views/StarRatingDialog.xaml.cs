/*
 * Shows five star icons that the user clicks to set a rating from the star's Tag, and redraws the
 * icons whenever the Rating property changes.
 */
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Views
{
    /// <summary>
    /// Interaction logic for StarRatingDialog.xaml
    /// </summary>
    [ObservableObject]
    public partial class StarRatingDialog : UserControl
    {
        [ObservableProperty]
        private int rating = 0;

        [ObservableProperty]
        private string resellerColorStyle;

        public StarRatingDialog()
        {
            this.Title = "Seite finden hilfreich?";
            this.ResellerColorStyle = "BlueStyle";

            InitializeComponent();
            // Binding to itself lets the XAML bindings resolve against the generated Rating and
            // ResellerColorStyle properties.
            this.DataContext = this;
            // Runs after InitializeComponent because Star1–Star5 exist only then; the change
            // callback does not fire for the initial 0, so all stars start outlined.
            UpdateStars();
        }

        private void Star_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A star with a missing or non-numeric Tag is ignored, leaving Rating unchanged.
            if (sender is PackIcon star && int.TryParse(star.Tag?.ToString(), out int value))
            {
                Rating = value;
            }
        }

        partial void OnRatingChanged(int value)
        {
            UpdateStars();
        }

        private void UpdateStars()
        {
            // Star n is filled when Rating is at least n; for example, Rating 3 fills stars 1–3
            // and outlines 4–5.
            Star1.Kind = Rating >= 1 ? PackIconKind.Star : PackIconKind.StarOutline;
            Star2.Kind = Rating >= 2 ? PackIconKind.Star : PackIconKind.StarOutline;
            Star3.Kind = Rating >= 3 ? PackIconKind.Star : PackIconKind.StarOutline;
            Star4.Kind = Rating >= 4 ? PackIconKind.Star : PackIconKind.StarOutline;
            Star5.Kind = Rating >= 5 ? PackIconKind.Star : PackIconKind.StarOutline;
        }
    }
}
