/*
 * Reads the motherboard serial string collected in a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoMotherboardSerialReader
{
	public static string GetMotherboardSerial(HardwareInfo info)
	{
		return info.MotherboardSerial;
	}
}
