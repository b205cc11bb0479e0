/*
 * Stand-ins for the missing holders of the program's hidden strings. They decode nothing: a cast
 * from a key gives a text that names the holder and the key (TextValue#432), and Module1 leaves
 * the string it is handed as it is.
 */

internal sealed class TextValue
{
	private readonly int key;

	private TextValue(int key)
	{
		this.key = key;
	}

	public static implicit operator TextValue(int key) => new TextValue(key);

	public static explicit operator string(TextValue value) => "TextValue#" + value.key;
}

internal sealed class StringConverter
{
	private readonly int key;

	private StringConverter(int key)
	{
		this.key = key;
	}

	public static implicit operator StringConverter(int key) => new StringConverter(key);

	public static explicit operator string(StringConverter value) => "StringConverter#" + value.key;
}

internal sealed class ConstantText
{
	private readonly int key;

	private ConstantText(int key)
	{
		this.key = key;
	}

	public static implicit operator ConstantText(int key) => new ConstantText(key);

	public static explicit operator string(ConstantText value) => "ConstantText#" + value.key;
}

internal sealed class TextConverter
{
	private readonly int key;

	private TextConverter(int key)
	{
		this.key = key;
	}

	public static implicit operator TextConverter(int key) => new TextConverter(key);

	public static explicit operator string(TextConverter value) => "TextConverter#" + value.key;
}

internal static class Module1
{
	/// <summary>Stand-in: leaves the text as it is.</summary>
	public static void DecodeXor(ref string text, object[] key)
	{
	}

	/// <summary>Stand-in: leaves the text as it is.</summary>
	public static void FormatMessage(ref string text, object[] values)
	{
	}
}
