/*
 * Sets the computer name string on a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoComputerNameWriter
{
	public static void SetComputerName(HardwareInfo info, string value)
	{
		info.ComputerName = value;
	}
}
