/*
 * Reads whether a processing result marks an update as available.
 */
using PritaTia.Models;

internal static class ProcessingResultUpdateAvailableReader
{
	public static bool GetUpdateAvailable(ProcessingResult result)
	{
		return result.UpdateAvailable;
	}
}
