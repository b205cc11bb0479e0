/*
 * Sets the motherboard serial string on a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoMotherboardWriter
{
	public static void SetMotherboardSerial(HardwareInfo info, string value)
	{
		info.MotherboardSerial = value;
	}
}
