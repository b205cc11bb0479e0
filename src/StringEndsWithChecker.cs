/*
 * Tests whether text ends with value, using whatever comparison the caller passes in.
 */
using System;

internal static class StringEndsWithChecker
{
	public static bool EndsWithOrdinal(string text, string value, StringComparison comparison)
	{
		return text.EndsWith(value, comparison);
	}
}
