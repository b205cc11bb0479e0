/*
 * Signature for assigning a double onto a countdown confirmation dialog.
 */
using PritaTia.Views;

public delegate void CountdownDoubleSetter(CountdownConfirmationDialog dialog, double value);
