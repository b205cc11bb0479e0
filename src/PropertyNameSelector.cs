/*
 * Signature that selects a string from property-changed event arguments.
 */
using System.ComponentModel;

public delegate string PropertyNameSelector(PropertyChangedEventArgs args);
