/*
 * Sets the Title shown by a message dialog.
 */
using PritaTia.Views;

internal static class MessageDialogTitleWriter
{
	public static void SetTitle(MessageDialog dialog, string value)
	{
		dialog.Title = value;
	}
}
