/*
 * Stores an error message string on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultErrorMessageWriter
{
	public static void SetErrorMessage(ProcessingResult result, string value)
	{
		result.ErrorMessage = value;
	}
}
