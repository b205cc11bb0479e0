/*
 * Replaces a system info object's running process names with the given list.
 */
using System.Collections.Generic;
using PritaTia.Helpers;

internal static class SystemInfoRunningProcessesWriter
{
	public static void SetRunningProcesses(SystemInfo info, List<string> processes)
	{
		info.RunningProcesses = processes;
	}
}
