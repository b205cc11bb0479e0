using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using PritaTia.Features.Tickets.Services;

namespace PritaTia.ViewModels
{
    public partial class MainViewModel : ObservableObject
    {
    }
}
