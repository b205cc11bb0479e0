using System.Windows.Controls;
using PritaTia.Services;

namespace PritaTia.Views;

/// <summary>
/// Modernes Nachrichten-Dialog für Benachrichtigungen
/// </summary>
public partial class MessageDialog : UserControl
{
    public string Title { get; set; } = "";
    public string Message { get; set; } = "";
    public MessageType MessageType { get; set; } = MessageType.Info;
    public string ResellerColorStyle { get; set; } = "Info";
}
