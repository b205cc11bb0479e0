/*
 * Reads the computer name collected in a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoComputerNameReader
{
	public static string GetComputerName(HardwareInfo info)
	{
		return info.ComputerName;
	}
}
