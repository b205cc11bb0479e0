/*
 * Signature matching IndexOfOrdinal: text, value and comparison in, index out.
 */
using System;

public delegate int StringIndexOfHandler(string text, string value, StringComparison comparison);
