/*
 * Returns the first index of value in text, or -1 if it is absent, using the comparison the caller
 * passes in.
 */
using System;

internal static class StringIndexOfFinder
{
	public static int IndexOfOrdinal(string text, string value, StringComparison comparison)
	{
		return text.IndexOf(value, comparison);
	}
}
