/*
 * Reads the SSD serial string collected in a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoSsdSerialReader
{
	public static string GetSsdSerial(HardwareInfo info)
	{
		return info.SSDSerial;
	}
}
