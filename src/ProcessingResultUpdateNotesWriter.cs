/*
 * Stores the update release notes text on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultUpdateNotesWriter
{
	public static void SetUpdateReleaseNotes(ProcessingResult result, string value)
	{
		result.UpdateReleaseNotes = value;
	}
}
