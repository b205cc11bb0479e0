/*
 * Stores the method name string on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultMethodNameWriter
{
	public static void SetMethodName(ProcessingResult result, string value)
	{
		result.MethodName = value;
	}
}
