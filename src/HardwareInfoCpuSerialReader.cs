/*
 * Reads the CPU serial string collected in a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoCpuSerialReader
{
	public static string GetCpuSerial(HardwareInfo info)
	{
		return info.CPUSerial;
	}
}
