/*
 * Replaces a system info object's running service names with the given list.
 */
using System.Collections.Generic;
using PritaTia.Helpers;

internal static class SystemInfoRunningServicesWriter
{
	public static void SetRunningServices(SystemInfo info, List<string> services)
	{
		info.RunningServices = services;
	}
}
