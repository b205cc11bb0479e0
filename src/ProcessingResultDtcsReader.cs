/*
 * Returns the fault code list held in a processing result's LstDtcs property.
 */
using System.Collections.Generic;
using PritaTia.Models;

internal static class ProcessingResultDtcsReader
{
	public static List<string> GetLstDtcs(ProcessingResult result)
	{
		return result.LstDtcs;
	}
}
