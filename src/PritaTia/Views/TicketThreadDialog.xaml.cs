using System;
using System.Windows;
using System.Windows.Input;
using PritaTia.ViewModels;

namespace PritaTia.Views
{
    public partial class TicketThreadDialog
    {
        public const string CloseTicketResult = "closeTicket";

        private readonly TicketThreadViewModel _viewModel;

        public TicketThreadDialog(TicketThreadViewModel viewModel)
        {
            InitializeComponent();
            _viewModel = viewModel;
            DataContext = viewModel;
            Loaded += async (_, _) => await _viewModel.RefreshAsync();
        }

        private void ReplyBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+Enter sends. Plain Enter falls through, so AcceptsReturn inserts a
            // newline.
            if (e.Key != Key.Enter || (Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control || !_viewModel.SubmitReplyCommand.CanExecute(null))
            {
                return;
            }

            _viewModel.SubmitReplyCommand.Execute(null);
            // Marking it handled keeps Ctrl+Enter from also adding a newline to the reply.
            e.Handled = true;
        }
    }
}
