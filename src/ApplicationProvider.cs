/*
 * Signature for a parameterless method that returns a WPF application.
 */
using System.Windows;

public delegate Application ApplicationProvider();
