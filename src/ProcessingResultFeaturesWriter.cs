/*
 * Stores the requested FeatureFlags value on a processing result.
 */
using PritaTia.Models;

internal static class ProcessingResultFeaturesWriter
{
	public static void SetFeatures(ProcessingResult result, FeatureFlags value)
	{
		result.Features = value;
	}
}
