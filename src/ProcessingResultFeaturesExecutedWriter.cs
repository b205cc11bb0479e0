/*
 * Stores the FeatureExecuteFlags value on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultFeaturesExecutedWriter
{
	public static void SetFeaturesExecuted(ProcessingResult result, FeatureExecuteFlags value)
	{
		result.FeaturesExecuted = value;
	}
}
