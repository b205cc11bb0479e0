/*
 * Signature for assigning a string onto a confirmation dialog, as its title writer does.
 */
using System.Windows.Controls;
using PritaTia.Views;

public delegate void ConfirmationDialogStringSetter(ConfirmationDialog dialog, string value);
