/// <summary>
/// Signature for any function that maps one string to another string.
/// </summary>
public delegate string StringTransformer(string text);
