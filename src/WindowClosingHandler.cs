/*
 * Signature taking a window and a cancel handler, the same shape as WindowCancelHandler.
 */
using System.ComponentModel;
using System.Windows;

public delegate void WindowClosingHandler(Window window, CancelEventHandler handler);
