using System.Windows.Controls;
using PritaTia.Services;

namespace PritaTia.Views;

/// <summary>
/// Modernes Nachrichten-Dialog für Benachrichtigungen
/// </summary>
public partial class MessageDialog : UserControl
{
}
