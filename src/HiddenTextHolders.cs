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

/// <summary>Stand-in key wrapper: hands the number back unchanged.</summary>
internal sealed class ByteLiteralParser
{
	private readonly int key;

	private ByteLiteralParser(int key)
	{
		this.key = key;
	}

	public static implicit operator ByteLiteralParser(int key) => new ByteLiteralParser(key);

	public static explicit operator int(ByteLiteralParser value) => value.key;
}

/// <summary>Stand-in key wrapper: hands the decimal key text back as the number it spells.</summary>
internal sealed class ILongCodec
{
	private readonly int key;

	private ILongCodec(int key)
	{
		this.key = key;
	}

	public static implicit operator ILongCodec(string key) => new ILongCodec(int.Parse(key));

	public static explicit operator int(ILongCodec value) => value.key;
}

/// <summary>Stand-in key wrapper: hands the two key characters back packed, the first in the high 16 bits.</summary>
internal sealed class SaltedKeyCode
{
	private readonly int key;

	private SaltedKeyCode(int key)
	{
		this.key = key;
	}

	public static implicit operator SaltedKeyCode(string key) => new SaltedKeyCode(key[0] << 16 | key[1]);

	public static explicit operator int(SaltedKeyCode value) => value.key;
}
