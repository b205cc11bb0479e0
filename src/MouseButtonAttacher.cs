/*
 * Signature pairing a UI element with a mouse button event handler.
 */
using System.Windows;
using System.Windows.Input;

public delegate void MouseButtonAttacher(UIElement element, MouseButtonEventHandler handler);
