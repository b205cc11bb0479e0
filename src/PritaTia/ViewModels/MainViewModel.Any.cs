using System.Windows;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Features.Tickets.Services;
using System.Net.Http.Json;
using PritaTia.Utils;
using System.Windows.Controls;
using Microsoft.Win32;
using PritaTia.Services;
using PritaTia.Views;
using System.Windows.Media.Animation;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
    }
}
