/*
 * Returns the error message string stored on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultErrorReader
{
	public static string GetErrorMessage(ProcessingResult result)
	{
		return result.ErrorMessage;
	}
}
