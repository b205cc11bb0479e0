/*
 * Code-behind for the dialog in which the user types a reason for unlinking this PC. It restyles
 * its button on construction and moves keyboard focus to the reason box once the view is loaded.
 * Reason exposes the typed text with surrounding whitespace removed, for the opener to read after
 * the dialog closes.
 */
using System;
using PritaTia.Services;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.DependencyInjection;
using MessageBoxResult = System.Windows.MessageBoxResult; // Especificar alias para evitar ambigüedad

namespace PritaTia.Views
{
    /// <summary>
    /// Vista de diálogo para solicitar la desvinculación de un PC
    /// </summary>
    public partial class UnregisterPCRequest : UserControl
    {
        public UnregisterPCRequest()
        {
            // Must run first so that ReasonTextBox and DialogButton exist before the style is
            // applied and before the Loaded handler focuses the box.
            InitializeComponent();
            
            // Aplicar estilo de color basado en la configuración del reseller
            ApplyResellerColorStyle();
            
            // Enfocar el campo de texto automáticamente cuando se muestra
            Loaded += (s, e) => ReasonTextBox.Focus();
        }

        /// <summary>
        /// Aplica el estilo de color dinámico basado en la configuración del reseller
        /// </summary>
        private void ApplyResellerColorStyle()
        {
            // Resolves the concrete DialogService type from Ioc.Default; GetRequiredService throws
            // if that type is not registered, so this view cannot be built before the container is
            // configured.
            var dialogService = Ioc.Default.GetRequiredService<DialogService>();
            var resellerStyle = dialogService.ResellerColorStyle;
            
            // Actualizar el botón del dialog según el estilo
            var dialogButton = DialogButton as Button;
            if (dialogButton != null)
            {
                dialogButton.Style = (Style)FindResource("MaterialDesignFlatButton");
            }
        }

        /// <summary>
        /// Obtiene el texto del motivo ingresado por el usuario
        /// </summary>
        public string Reason => ReasonTextBox.Text.Trim();

        /// <summary>
        /// Request für PC-Abmeldung: die Anmeldedaten, mit denen der PC abgemeldet wird
        /// </summary>
        public string Login { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
    }
}
