/// <summary>
/// Holds an int XORed with a fixed constant. Converting back to int XORs again, so int to wrapper
/// to int returns the original value, but the constructor stores its argument exactly as given.
/// </summary>
internal class IntXorWrapper
{
	public IntXorWrapper(int value)
	{
		this.value = value;
	}

	public static implicit operator IntXorWrapper(int value)
	{
		return new IntXorWrapper(value ^ 159021239);
	}

	public static implicit operator int(IntXorWrapper wrapper)
	{
		return wrapper.value ^ 159021239;
	}

	private int value;
}
