/*
 * Sets the Password field of a hardware login request object.
 */
using PritaTia.Services;

internal static class LoginHardwarePasswordWriter
{
	public static void SetPassword(LoginHardwareDto dto, string value)
	{
		dto.Password = value;
	}
}
