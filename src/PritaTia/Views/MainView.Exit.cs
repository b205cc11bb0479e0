/*
 * Menu Exit runs the standard Close command on this window, so whatever command binding handles
 * ApplicationCommands.Close performs the exit.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using PritaTia.Services;
using PritaTia.Utils;

using System.Net.Http.Json;

namespace PritaTia.Views
{
    public partial class MainView : Window
    {
        private RoutedCommand ExitCommand => ApplicationCommands.Close;

        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {

        }

        private void MenuExit_Click(object sender, RoutedEventArgs e)
        {
            // Routed from this window; with no binding for Close the command does nothing.
            this.ExitCommand.Execute(null, this);
        }
    }
}
