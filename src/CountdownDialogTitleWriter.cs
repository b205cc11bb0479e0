/*
 * Sets the Title shown by a countdown confirmation dialog.
 */
using PritaTia.Views;

internal static class CountdownDialogTitleWriter
{
	public static void SetTitle(CountdownConfirmationDialog dialog, string value)
	{
		dialog.Title = value;
	}
}
