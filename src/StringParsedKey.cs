/// <summary>
/// Parses a decimal string and stores it XORed with a fixed constant. Converting to int returns
/// that masked value, not the parsed number, and null, non-numeric or out-of-range text makes
/// int.Parse throw.
/// </summary>
internal class StringParsedKey
{
	public StringParsedKey(int value)
	{
		this.value = value;
	}

	public static implicit operator StringParsedKey(string text)
	{
		return new StringParsedKey(int.Parse(text) ^ 242995795);
	}

	public static implicit operator int(StringParsedKey key)
	{
		return key.value;
	}

	private int value;
}
