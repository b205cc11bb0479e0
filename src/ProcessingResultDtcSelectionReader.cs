/*
 * Returns the list of selection flags from a processing result's LstDtcsSelected.
 */
using System.Collections.Generic;
using PritaTia.Models;

internal static class ProcessingResultDtcSelectionReader
{
	public static List<bool> GetLstDtcsSelected(ProcessingResult result)
	{
		return result.LstDtcsSelected;
	}
}
