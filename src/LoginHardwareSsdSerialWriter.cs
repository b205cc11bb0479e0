/*
 * Sets the SSD serial field of a hardware login request object.
 */
using PritaTia.Services;

internal static class LoginHardwareSsdSerialWriter
{
	public static void SetSsdSerial(LoginHardwareDto dto, string value)
	{
		dto.SSDSerial = value;
	}
}
