/*
 * Sets the label of the countdown dialog's no button.
 */
using PritaTia.Views;

internal static class CountdownDialogNoButtonWriter
{
	public static void SetNoButtonText(CountdownConfirmationDialog dialog, string value)
	{
		dialog.NoButtonText = value;
	}
}
