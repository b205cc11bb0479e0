/*
 * Applies a reseller color style string to a confirmation dialog.
 */
using PritaTia.Views;

internal static class ConfirmationDialogResellerStyleWriter
{
	public static void SetResellerColorStyle(ConfirmationDialog dialog, string value)
	{
		dialog.ResellerColorStyle = value;
	}
}
