/*
 * Returns the ProcessingFlags value stored on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultFlagsReader
{
	public static ProcessingFlags GetProcFlags(ProcessingResult result)
	{
		return result.ProcFlags;
	}
}
