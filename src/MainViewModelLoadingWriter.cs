/*
 * Sets the main view model's IsLoading flag to the given value.
 */
using PritaTia.ViewModels;

internal static class MainViewModelLoadingWriter
{
	public static void SetIsLoading(MainViewModel viewModel, bool value)
	{
		viewModel.IsLoading = value;
	}
}
