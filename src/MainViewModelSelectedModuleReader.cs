/*
 * Returns the module view model currently selected in the main view model.
 */
using PritaTia.ViewModels;

internal static class MainViewModelSelectedModuleReader
{
	public static MainViewModel.ModuleViewModel GetSelectedModule(MainViewModel viewModel)
	{
		return viewModel.SelectedModule;
	}
}
