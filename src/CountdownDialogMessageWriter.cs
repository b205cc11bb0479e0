/*
 * Sets the Message text shown by a countdown confirmation dialog.
 */
using PritaTia.Views;

internal static class CountdownDialogMessageWriter
{
	public static void SetMessage(CountdownConfirmationDialog dialog, string value)
	{
		dialog.Message = value;
	}
}
