/*
 * Sets the build version field of a hardware login request object.
 */
using PritaTia.Services;

internal static class LoginHardwareBuildVersionWriter
{
	public static void SetBuildVersion(LoginHardwareDto dto, string value)
	{
		dto.BuildVersion = value;
	}
}
