/*
 * Sets the Title shown by a confirmation dialog.
 */
using PritaTia.Views;

internal static class ConfirmationDialogTitleWriter
{
	public static void SetTitle(ConfirmationDialog dialog, string value)
	{
		dialog.Title = value;
	}
}
