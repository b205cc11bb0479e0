/*
 * Returns the list of running process names held by a system info object.
 */
using System.Collections.Generic;
using PritaTia.Helpers;

internal static class SystemInfoRunningProcessesReader
{
	public static List<string> GetRunningProcesses(SystemInfo info)
	{
		return info.RunningProcesses;
	}
}
