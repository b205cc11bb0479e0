/*
 * Signature matching the countdown dialog string writers, such as SetTitle.
 */
using PritaTia.Views;

public delegate void CountdownStringSetter(CountdownConfirmationDialog dialog, string value);
