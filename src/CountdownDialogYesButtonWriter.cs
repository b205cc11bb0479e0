/*
 * Sets the label of the countdown dialog's yes button.
 */
using PritaTia.Views;

internal static class CountdownDialogYesButtonWriter
{
	public static void SetYesButtonText(CountdownConfirmationDialog dialog, string value)
	{
		dialog.YesButtonText = value;
	}
}
