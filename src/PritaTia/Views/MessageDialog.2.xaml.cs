using PritaTia.Services;
using System.Windows.Controls;

namespace PritaTia.Views;

public partial class MessageDialog : UserControl
{
    public string Title { get; set; } = "";
    public string Message { get; set; } = "";
    public MessageType MessageType { get; set; }
    public string ResellerColorStyle { get; set; } = "";
}
