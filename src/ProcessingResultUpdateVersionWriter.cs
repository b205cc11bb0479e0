/*
 * Stores the update version string on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultUpdateVersionWriter
{
	public static void SetUpdateVersion(ProcessingResult result, string value)
	{
		result.UpdateVersion = value;
	}
}
