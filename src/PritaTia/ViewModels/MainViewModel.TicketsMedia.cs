using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Utils;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
    }
}
