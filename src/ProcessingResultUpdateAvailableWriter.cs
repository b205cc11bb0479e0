/*
 * Sets whether a processing result marks an update as available.
 */
using PritaTia.Models;

internal static class ProcessingResultUpdateAvailableWriter
{
	public static void SetUpdateAvailable(ProcessingResult result, bool value)
	{
		result.UpdateAvailable = value;
	}
}
