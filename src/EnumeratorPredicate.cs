/*
 * Signature that tests a non-generic enumerator and returns a boolean.
 */
using System.Collections;

/// <summary>
/// A false result means the enumerator has moved past its last item, and Current must not be read
/// after that.
/// </summary>
public delegate bool EnumeratorPredicate(IEnumerator enumerator);
