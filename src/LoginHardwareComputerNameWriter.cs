/*
 * Sets the computer name field of a hardware login request object.
 */
using PritaTia.Services;

internal static class LoginHardwareComputerNameWriter
{
	public static void SetComputerName(LoginHardwareDto dto, string value)
	{
		dto.ComputerName = value;
	}
}
