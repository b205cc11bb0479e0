/*
 * Stores the update file name on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultUpdateFileNameWriter
{
	public static void SetUpdateFileName(ProcessingResult result, string value)
	{
		result.UpdateFileName = value;
	}
}
