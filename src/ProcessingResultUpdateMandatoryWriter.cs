/*
 * Sets whether the update recorded on a processing result is mandatory.
 */
using PritaTia.Models;

internal static class ProcessingResultUpdateMandatoryWriter
{
	public static void SetUpdateIsMandatory(ProcessingResult result, bool value)
	{
		result.UpdateIsMandatory = value;
	}
}
