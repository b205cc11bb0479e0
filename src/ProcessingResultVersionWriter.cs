/*
 * Sets the integer Version on a processing result.
 */
using System;
using PritaTia.Models;

internal static class ProcessingResultVersionWriter
{
	public static void SetVersion(ProcessingResult result, int value)
	{
		result.Version = value;
	}
}
