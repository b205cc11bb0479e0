/*
 * Binds the ticket thread view to the given view model, starts loading it once the control is
 * loaded, and sends the reply on Ctrl+Enter when the command allows.
 */
using System.Windows.Controls;
using System.Windows.Input;
using PritaTia.ViewModels;

namespace PritaTia.Views
{
    public partial class TicketThreadDialog : UserControl
    {
        private readonly TicketThreadViewModel _vm;

        public TicketThreadDialog(TicketThreadViewModel vm)
        {
            this.InitializeComponent();
            _vm = vm;
            DataContext = vm;
            this.Loaded += async (_, _) => await vm.LoadAsync();
        }

        private void ReplyBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
                && e.Key == Key.Return
                && _vm.SendReplyCommand.CanExecute(null))
            {
                _vm.SendReplyCommand.Execute(null);
                // Marking the key handled keeps the reply box from also receiving the Enter press.
                e.Handled = true;
            }
        }
    }
}
