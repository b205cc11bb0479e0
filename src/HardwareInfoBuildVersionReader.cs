/*
 * Reads the build version string collected in a hardware info object.
 */
using PritaTia.Helpers;

internal static class HardwareInfoBuildVersionReader
{
	public static string GetBuildVersion(HardwareInfo info)
	{
		return info.BuildVersion;
	}
}
