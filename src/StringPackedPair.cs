/// <summary>
/// Packs the first two characters into one int with the first in the high 16 bits, so "AB" gives 65
/// &lt;&lt; 16 | 66 = 4259906. Later characters are ignored, and null or one-character text yields
/// 0.
/// </summary>
internal class StringPackedPair
{
	public StringPackedPair(int value)
	{
		this.value = value;
	}

	public static implicit operator StringPackedPair(string text)
	{
		int packed;
		if (text != null && text.Length >= 2)
		{
			packed = text[0] << 16 | text[1];
		}
		else
		{
			packed = 0;
		}
		return new StringPackedPair(packed);
	}

	public static implicit operator int(StringPackedPair pair)
	{
		return pair.value;
	}

	private int value;
}
