/*
 * Wires the services and the MainViewModel by hand in the constructor, registers the DialogService
 * in the toolkit's Ioc container, and sets the view model as DataContext. The event handlers pass
 * UI gestures to that view model: a double-click opens a module or a ticket, or toggles a DTC
 * error's selection. Expanding a tree node collapses its siblings, and a FirstMatchingDtcError
 * change scrolls the grid to that error. The first Loaded event restores the last state once.
 */
using PritaTia.ViewModels;
using PritaTia.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace PritaTia.Views
{
    /// <summary>
    /// Main Application View
    /// </summary>
    public partial class MainView
    {
        private MainViewModel? _vm;
        /// <summary>
        /// Loaded can fire more than once, so this flag limits the state restore to the first time.
        /// </summary>
        private bool _hasRestoredState = false;

        public MainView()
        {
            InitializeComponent();
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, (_, _) => Close()));
            
            var api = new ApiService();
            var dialog = new DialogService();
            // UnregisterPCRequest (the login dialog's "PC abmelden") takes the dialog service from Ioc.
            var services = new System.ComponentModel.Design.ServiceContainer();
            services.AddService(typeof(DialogService), dialog);
            // Ioc.Default accepts only one configuration, so this constructor can run successfully
            // only once per process.
            CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.ConfigureServices(services);
            // The same dialog and api instances are shared by the update service, the
            // authentication service and the view model.
            var update = new UpdateService(dialog);
            var auth = new AuthenticationService(api, update, dialog);
            _vm = new MainViewModel(auth, dialog, api);
            DataContext = _vm;
            
            _vm.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MainViewModel.FirstMatchingDtcError))
            {
                ScrollToSelectedError();
            }
        }

        private void ScrollToSelectedError()
        {
            if (_vm?.FirstMatchingDtcError != null)
            {
                // The grid scrolls only when the error is still in DtcErrors.
                var index = _vm.DtcErrors.IndexOf(_vm.FirstMatchingDtcError);
                if (index >= 0)
                {
                    DtcErrorsDataGrid.ScrollIntoView(_vm.FirstMatchingDtcError);
                }
            }
        }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            if (sender is TreeViewItem item)
            {
                // Walks up the visual tree to the nearest TreeViewItem or TreeView, which owns
                // this item's siblings, so only one node per level stays expanded.
                var parent = VisualTreeHelper.GetParent(item as DependencyObject ?? item);
                while (parent != null && !(parent is TreeViewItem) && !(parent is TreeView))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
                
                if (parent is TreeView treeView)
                {
                    foreach (var child in treeView.Items)
                    {
                        // ContainerFromItem returns null for items that have no generated
                        // container yet, and those are skipped.
                        if (treeView.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem tvItem && tvItem != item)
                        {
                            tvItem.IsExpanded = false;
                        }
                    }
                }
                else if (parent is TreeViewItem tvItem)
                {
                    foreach (var child in tvItem.Items)
                    {
                        if (tvItem.ItemContainerGenerator.ContainerFromItem(child) is TreeViewItem childItem && childItem != item)
                        {
                            childItem.IsExpanded = false;
                        }
                    }
                }
            }
        }

        private async void TreeViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is TreeViewItem item && item.DataContext is MainViewModel.ModuleViewModel module)
            {
                if (DataContext is MainViewModel vm)
                {
                    // The module is selected and the menu expanded before the load is awaited, so
                    // the UI shows the choice while the data loads.
                    vm.SelectedModule = module;
                    vm.IsMenuCollapsed = false;
                    await vm.LoadModuleDataAsync(module);
                }
                // The event is marked handled only when the item holds a module.
                e.Handled = true;
            }
        }

        private void DtcErrorsDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the inner element that was clicked, such as a cell's text, so the
            // loop climbs to its row. A click on a header or an empty area finds no row and does
            // nothing.
            DependencyObject? dep = (DependencyObject)e.OriginalSource;
            while (dep != null && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep is DataGridRow row && row.DataContext != null)
            {
                if (row.DataContext is MainViewModel.DtcErrorViewModel error)
                {
                    // Toggling means a second double-click on the same row deselects the error.
                    error.IsSelected = !error.IsSelected;
                }
            }
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_hasRestoredState)
            {
                _hasRestoredState = true;
                if (DataContext is MainViewModel vm)
                {
                    await vm.RestoreLastStateAsync();
                }
            }
        }

        private async void TicketsListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // This relies on the first click of the double-click having already set SelectedItem.
            if (sender is ListBox list && list.SelectedItem is PritaTia.Models.TicketItem ticket && DataContext is MainViewModel vm)
            {
                await vm.OpenTicketDetailsAsync(ticket);
            }
        }

        private void CollapsedTab_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is MainViewModel vm)
            {
                // This is the counterpart to the module double-click, which sets IsMenuCollapsed
                // to false.
                vm.IsMenuCollapsed = true;
            }
        }
    }
}
