using System;
using System.Windows;
using System.Windows.Media;

namespace PritaTia.Views
{
    public partial class TextInputDialog
    {
        public TextInputDialog(string title, string prompt, string accentColor = "#03A9F4")
        {
            InitializeComponent();

            TitleText.Text = title;
            PromptText.Text = prompt;

            try
            {
                ResellerColorStyle = (Brush)new BrushConverter().ConvertFrom(accentColor)!;
            }
            catch
            {
                ResellerColorStyle = Brushes.DeepSkyBlue;
            }

            Loaded += (_, _) => InputBox.Focus();
        }

        public Brush ResellerColorStyle { get; }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            var value = (InputBox.Text ?? string.Empty).Trim();
            MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(value.Length == 0 ? null : value, this);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            MaterialDesignThemes.Wpf.DialogHost.CloseDialogCommand.Execute(null, this);
        }
    }
}
