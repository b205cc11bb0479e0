/*
 * Assigns the given reseller name to the main view model.
 */
using PritaTia.ViewModels;

internal static class MainViewModelResellerNameWriter
{
	public static void SetResellerName(MainViewModel viewModel, string value)
	{
		viewModel.ResellerName = value;
	}
}
