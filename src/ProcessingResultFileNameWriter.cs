/*
 * Stores the file name string on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultFileNameWriter
{
	public static void SetFileName(ProcessingResult result, string value)
	{
		result.FileName = value;
	}
}
