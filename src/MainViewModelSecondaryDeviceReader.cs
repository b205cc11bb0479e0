/*
 * Reads whether the main view model reports a secondary device.
 */
using PritaTia.ViewModels;

internal static class MainViewModelSecondaryDeviceReader
{
	public static bool ReadHasSecondaryDevice(MainViewModel viewModel)
	{
		return viewModel.HasSecondaryDevice;
	}
}
