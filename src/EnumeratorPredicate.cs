/*
 * Signature that tests a non-generic enumerator and returns a boolean.
 */
using System.Collections;

public delegate bool EnumeratorPredicate(IEnumerator enumerator);
