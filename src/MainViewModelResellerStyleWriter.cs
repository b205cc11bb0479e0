/*
 * Assigns a reseller color style string to the main view model.
 */
using PritaTia.ViewModels;

internal static class MainViewModelResellerStyleWriter
{
	public static void SetResellerColorStyle(MainViewModel viewModel, string value)
	{
		viewModel.ResellerColorStyle = value;
	}
}
