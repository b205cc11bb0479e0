/*
 * Splits text on one character, with the options deciding whether empty entries are removed or
 * trimmed.
 */
using System;

internal static class StringSplitter
{
	public static string[] SplitBy(string text, char separator, StringSplitOptions options)
	{
		return text.Split(separator, options);
	}
}
