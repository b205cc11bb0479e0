/*
 * Runs the countdown dialog's own Cleanup routine on the given instance.
 */
using PritaTia.Views;

internal static class CountdownDialogCleaner
{
	public static void RunCleanup(CountdownConfirmationDialog dialog)
	{
		dialog.Cleanup();
	}
}
