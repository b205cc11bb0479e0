using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MaterialDesignThemes.Wpf;

namespace PritaTia.Views
{
    public partial class TextInputDialog : UserControl
    {
        public Brush ResellerColorStyle { get; }

        public TextInputDialog(string title, string prompt, string accentColorRGB = "#03A9F4")
        {
            this.InitializeComponent();
            TitleText.Text = title;
            PromptText.Text = prompt;

            try
            {
                // An unparseable colour string throws here, and the catch swaps in a fixed blue so
                // the dialog still opens.
                ResellerColorStyle = (Brush)new BrushConverter().ConvertFromString(accentColorRGB);
            }
            catch
            {
                ResellerColorStyle = Brushes.DeepSkyBlue;
            }

            // Focus is set on Loaded, once the box is in the visual tree.
            this.Loaded += (s, e) => InputBox.Focus();
        }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            var text = InputBox.Text?.Trim() ?? string.Empty;
            // Blank or whitespace-only input closes with null, the same result as Cancel.
            DialogHost.CloseDialogCommand.Execute(text.Length == 0 ? null : text, this);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogHost.CloseDialogCommand.Execute(null, this);
        }
    }
}
