/*
 * Assigns the given string to a recent module entry's Ecu property.
 */
using PritaTia.ViewModels;

internal static class RecentModuleInfoEcuWriter
{
	public static void SetEcu(MainViewModel.RecentModuleInfo info, string value)
	{
		info.Ecu = value;
	}
}
