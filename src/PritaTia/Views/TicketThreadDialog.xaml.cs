/*
 * Declares the "closeTicket" result value and a read-only ticket thread view model field for this
 * dialog.
 */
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
    }
}
