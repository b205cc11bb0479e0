/*
 * Code-behind for the informational dialog that DialogService.ShowMessageAsync shows. Title,
 * Message and MessageType are dependency properties, so the markup can bind to them and update
 * when the service sets them in an object initializer. The two click handlers end the hosting
 * dialog with false or true, and that value becomes the result DialogHost.Show returns.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using MaterialDesignThemes.Wpf;
using PritaTia.Services;

namespace PritaTia.Views
{
    public partial class MessageDialog : UserControl
    {
        public MessageDialog()
        {
            InitializeComponent();
            ApplyResellerColorStyle();
            // The markup binds to this view; the service sets the texts and style after construction.
            Loaded += (_, _) => DataContext = this;
        }

        // Título del diálogo
        public string? Title
        {
            get => (string?)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(MessageDialog));

        // Texto del mensaje
        public string? Message
        {
            get => (string?)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(nameof(Message), typeof(string), typeof(MessageDialog));

        // Tipo de mensaje
        public MessageType MessageType
        {
            get => (MessageType)GetValue(MessageTypeProperty);
            set => SetValue(MessageTypeProperty, value);
        }

        /// <summary>
        /// The default metadata makes an unset MessageType read back as Info, the same as the
        /// default argument of ShowMessageAsync.
        /// </summary>
        public static readonly DependencyProperty MessageTypeProperty =
            DependencyProperty.Register(nameof(MessageType), typeof(MessageType), typeof(MessageDialog), new PropertyMetadata(MessageType.Info));

        public string ResellerColorStyle { get; set; } = "Primary"; // Valor por defecto

        private void ApplyResellerColorStyle()
        {
            // Actualizar el botón del dialog según el estilo del reseller
            var dialogButton = DialogButton as Button;
            // Restyles only when DialogButton exists and is a Button; otherwise the markup's own
            // style stays.
            if (dialogButton != null)
            {
                dialogButton.Style = (Style)FindResource("MaterialDesignFlatButton");
            }
        }

        private void CloseDialog(object sender, RoutedEventArgs e)
        {
            DialogHost.CloseDialogCommand.Execute(false, null);
        }
        
        private void ConfirmDialog(object sender, RoutedEventArgs e)
        {
             DialogHost.CloseDialogCommand.Execute(true, null);
        }
    }
}
