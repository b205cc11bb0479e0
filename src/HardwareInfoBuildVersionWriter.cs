/*
 * Sets the build version string on a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoBuildVersionWriter
{
	public static void SetBuildVersion(HardwareInfo info, string value)
	{
		info.BuildVersion = value;
	}
}
