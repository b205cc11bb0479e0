using System.Windows.Controls;
using Microsoft.Win32;
using System.Net.Http.Json;
using System.Windows;
using PritaTia.Services;
using PritaTia.Views;
using PritaTia.Utils;
using PritaTia.Features.Tickets.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel
    {
    }
}
