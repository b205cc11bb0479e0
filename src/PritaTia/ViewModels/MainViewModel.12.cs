using System.Linq;
using System.Text.Json;
using System.Windows;
using Microsoft.Win32;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Services;
using PritaTia.Features.Tickets.Services;
using PritaTia.Features.Authentication.Services;
using PritaTia.Utils;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
    }
}
