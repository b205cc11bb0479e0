/// <summary>
/// Returns a string's character count, and throws if the string is null.
/// </summary>
internal static class StringLengthReader
{
	public static int GetLength(string text)
	{
		return text.Length;
	}
}
