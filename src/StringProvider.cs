/// <summary>
/// Signature for a parameterless method that returns a string.
/// </summary>
public delegate string StringProvider();
