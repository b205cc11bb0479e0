/*
 * Applies a reseller color style string to a countdown confirmation dialog.
 */
using PritaTia.Views;

internal static class CountdownDialogResellerStyleWriter
{
	public static void SetResellerColorStyle(CountdownConfirmationDialog dialog, string value)
	{
		dialog.ResellerColorStyle = value;
	}
}
