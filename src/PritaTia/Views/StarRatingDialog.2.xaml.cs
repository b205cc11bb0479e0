/*
 * Code-behind for a rating dialog: its close handler ends the hosting DialogHost dialog.
 */
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Views
{
    public partial class StarRatingDialog : UserControl
    {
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
