using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;
using PritaTia.Views;
using PritaTia.Features.Tickets.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
    }
}
