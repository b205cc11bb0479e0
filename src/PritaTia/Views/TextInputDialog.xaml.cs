/*
 * Asks for one line of text inside a MaterialDesign DialogHost. The accent brush is resolved
 * before the markup loads, then the title and prompt are filled in and focus moves to the input
 * box once loaded. Send closes the host with the trimmed text and Cancel closes it with null.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace PritaTia.Views
{
    public partial class TextInputDialog
    {
        public TextInputDialog(string title, string prompt, string accentColor = "#03A9F4")
        {
            try
            {
                ResellerColorStyle = (Brush)new BrushConverter().ConvertFrom(accentColor)!;
            }
            catch
            {
                // Any string that BrushConverter cannot parse falls back to this brush.
                ResellerColorStyle = Brushes.DeepSkyBlue;
            }

            // After the colour is set: the Send button binds to it once, while the markup loads.
            InitializeComponent();

            TitleText.Text = title;
            PromptText.Text = prompt;

            Loaded += (_, _) => InputBox.Focus();
        }

        public Brush ResellerColorStyle { get; }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            var value = (InputBox.Text ?? string.Empty).Trim();
            // Blank or whitespace-only input closes with null, the same result as Cancel.
            MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(value.Length == 0 ? null : value, this);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(null, this);
        }
    }
}
