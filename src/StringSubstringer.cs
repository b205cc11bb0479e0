/// <summary>
/// Cuts length characters starting at startIndex, and throws if either argument falls outside the
/// string.
/// </summary>
internal static class StringSubstringer
{
	public static string SubstringOf(string text, int startIndex, int length)
	{
		return text.Substring(startIndex, length);
	}
}
