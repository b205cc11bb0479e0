/*
 * Holds the VIN and mileage read from an OBD scan as bindable strings. The toolkit generates the
 * VinOBDScanned and MileageOBDScanned properties from these fields.
 */
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PritaTia.Utils;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
        // Vinculación OBD
        [ObservableProperty]
        private string _vinOBDScanned = string.Empty;
        
        [ObservableProperty]
        private string _mileageOBDScanned = string.Empty;
    }
}
