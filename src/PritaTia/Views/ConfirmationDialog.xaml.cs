/*
 * Dialog control whose title and message must be set when it is created.
 */
using System.Windows.Controls;

namespace PritaTia.Views
{
    public partial class ConfirmationDialog : UserControl
    {
        public required string Title { get; set; }
        public required string Message { get; set; }
    }
}
