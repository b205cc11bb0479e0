/*
 * Hands a string to the main view model's StripSuffix and returns its output.
 */
using PritaTia.ViewModels;

internal static class MainViewModelSuffixStripper
{
	public static string StripSuffixOf(MainViewModel viewModel, string value)
	{
		return viewModel.StripSuffix(value);
	}
}
