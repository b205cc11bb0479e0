/*
 * Code-behind for a rating dialog: it loads its markup, exposes Title as a dependency property for
 * binding, and its close handler ends the hosting DialogHost dialog.
 */
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Views
{
    public partial class StarRatingDialog : UserControl
    {
        // Título del diálogo
        public string? Title
        {
            get => (string?)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(StarRatingDialog));

        private void ApplyResellerColorStyle()
        {
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            // Closing with false makes DialogHost.Show return false to whoever opened the dialog.
            DialogHost.CloseDialogCommand.Execute(false, null);
        }
    }
}
