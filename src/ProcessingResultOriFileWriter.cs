/*
 * Stores the given byte array as a processing result's OriFile.
 */
using PritaTia.Models;

internal static class ProcessingResultOriFileWriter
{
	public static void SetOriFile(ProcessingResult result, byte[] value)
	{
		result.OriFile = value;
	}
}
