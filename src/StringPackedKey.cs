/// <summary>
/// Packs the first two characters into one int, with the first in the high 16 bits, then XORs it
/// with a fixed constant. Any later characters are ignored. Null or one-character text yields 0
/// with no XOR applied, and converting to int returns the stored value.
/// </summary>
internal class StringPackedKey
{
	public StringPackedKey(int value)
	{
		this.value = value;
	}

	public static implicit operator StringPackedKey(string text)
	{
		int packed;
		if (text != null && text.Length >= 2)
		{
			packed = (text[0] << 16 | text[1]) ^ 1953529079;
		}
		else
		{
			packed = 0;
		}
		return new StringPackedKey(packed);
	}

	public static implicit operator int(StringPackedKey key)
	{
		return key.value;
	}

	private int value;
}
