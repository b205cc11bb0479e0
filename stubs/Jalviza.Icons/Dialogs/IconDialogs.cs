// Stand-in for the Jalviza.Icons.Dialogs namespace, which PritaTia's XAML maps but uses no type of.
namespace Jalviza.Icons.Dialogs;

internal static class IconDialogs
{
}
