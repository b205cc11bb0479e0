/*
 * Returns the operating system's full version text, with the platform and service pack included.
 */
using System;

internal static class OperatingSystemVersionReader
{
	public static string GetVersionString(OperatingSystem system)
	{
		return system.VersionString;
	}
}
