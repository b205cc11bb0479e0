/*
 * Sets the Login field of a hardware login request object.
 */
using PritaTia.Services;

internal static class LoginHardwareLoginWriter
{
	public static void SetLogin(LoginHardwareDto dto, string value)
	{
		dto.Login = value;
	}
}
