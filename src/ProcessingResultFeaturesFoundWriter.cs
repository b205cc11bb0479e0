/*
 * Stores the FeatureFoundFlags value on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultFeaturesFoundWriter
{
	public static void SetFeaturesFound(ProcessingResult result, FeatureFoundFlags value)
	{
		result.FeaturesFound = value;
	}
}
