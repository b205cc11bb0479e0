/*
 * Sets the motherboard serial field of a hardware login request object.
 */
using PritaTia.Services;

internal static class LoginHardwareMotherboardWriter
{
	public static void SetMotherboardSerial(LoginHardwareDto dto, string value)
	{
		dto.MotherboardSerial = value;
	}
}
