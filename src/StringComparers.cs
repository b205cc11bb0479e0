/*
 * Text tests the view model's closures call: ticket numbers compared exactly, method names with
 * the comparison the caller names, search text normalized to lower case and looked for as a part.
 */
using System;

internal static class TicketComparer
{
	public static bool AreEqual(string first, string second)
	{
		return string.Equals(first, second, StringComparison.Ordinal);
	}
}

internal static class StringEqualityChecker
{
	public static bool AreEqual(string first, string second)
	{
		return string.Equals(first, second, StringComparison.Ordinal);
	}
}

internal static class ComparisonHelper
{
	public static bool AreEqual(string first, string second, StringComparison comparison)
	{
		return string.Equals(first, second, comparison);
	}
}

internal sealed class TextNormalizer
{
	private readonly string text;

	private TextNormalizer(string text)
	{
		this.text = text;
	}

	public static explicit operator TextNormalizer(string text) => new TextNormalizer(text);

	public string Normalize()
	{
		return (text ?? string.Empty).ToLowerInvariant();
	}
}

internal sealed class TextSearcher
{
	private readonly string text;

	private TextSearcher(string text)
	{
		this.text = text;
	}

	public static explicit operator TextSearcher(string text) => new TextSearcher(text);

	public bool Contains(string value)
	{
		return text.Contains(value);
	}
}

internal sealed class FlagQuery
{
	private readonly Enum flags;

	private FlagQuery(Enum flags)
	{
		this.flags = flags;
	}

	public static explicit operator FlagQuery(Enum flags) => new FlagQuery(flags);

	public bool HasFlag(Enum flag)
	{
		return flags.HasFlag(flag);
	}
}
