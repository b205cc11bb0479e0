/*
 * Sets the Message text shown by a confirmation dialog.
 */
using PritaTia.Views;

internal static class ConfirmationDialogMessageWriter
{
	public static void SetMessage(ConfirmationDialog dialog, string value)
	{
		dialog.Message = value;
	}
}
