/*
 * Removes all trailing whitespace from text and leaves its start untouched.
 */
using System;

internal static class StringTrimmer
{
	public static string TrimEndWhitespace(string text)
	{
		return text.TrimEnd();
	}
}
