/*
 * Signature for a parameterless method that returns a WPF media color.
 */
using System.Windows.Media;

public delegate Color ColorProvider();
