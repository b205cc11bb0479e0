/*
 * Signature returning the main view model's observable collection of fault code entries.
 */
using System.Collections.ObjectModel;
using PritaTia.ViewModels;

public delegate ObservableCollection<MainViewModel.DtcErrorViewModel> DtcErrorListProvider(MainViewModel viewModel);
