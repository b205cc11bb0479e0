/*
 * Reads the Windows serial string collected in a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoWindowsSerialReader
{
	public static string GetWindowsSerial(HardwareInfo info)
	{
		return info.WindowsSerial;
	}
}
