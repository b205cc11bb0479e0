/*
 * Code-behind for the yes/no dialog that DialogService.ShowConfirmationAsync shows: after loading
 * its markup it restyles the Yes button, and its close handler ends the hosting dialog with false,
 * which the service reports as no.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using MaterialDesignThemes.Wpf;
using PritaTia.Services;

namespace PritaTia.Views
{
    public partial class ConfirmationDialog : UserControl
    {
        public ConfirmationDialog()
        {
            InitializeComponent();
            ApplyResellerColorStyle();
            // The markup binds to this view; the service sets the texts after construction.
            Loaded += (_, _) => DataContext = this;
        }

        public string ResellerColorStyle { get; set; } = "Primary"; // Valor por defecto

        private void ApplyResellerColorStyle()
        {
            // If YesButton is absent or is not a Button, the cast yields null and the markup's own
            // style stays.
            var yesButton = YesButton as Button;
            if (yesButton != null)
            {
                yesButton.Style = (Style)FindResource("MaterialDesignFlatButton");
            }
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            DialogHost.CloseDialogCommand.Execute(false, null);
        }
    }
}
