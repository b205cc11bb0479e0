/*
 * Sets the Message text shown by a message dialog.
 */
using PritaTia.Views;

internal static class MessageDialogMessageWriter
{
	public static void SetMessage(MessageDialog dialog, string value)
	{
		dialog.Message = value;
	}
}
