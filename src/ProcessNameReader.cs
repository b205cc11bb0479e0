/*
 * Returns the name of a process object as the system reports it.
 */
using System.Diagnostics;

internal static class ProcessNameReader
{
	public static string GetProcessName(Process process)
	{
		return process.ProcessName;
	}
}
