/*
 * Signature taking a window and a cancel handler, the same shape as WindowClosingHandler.
 */
using System.ComponentModel;
using System.Windows;

public delegate void WindowCancelHandler(Window window, CancelEventHandler handler);
