/*
 * Sets the reseller color style through the dialog service interface, so any implementation can be
 * passed.
 */
using PritaTia.Services;

internal static class DialogServiceResellerStyleWriter
{
	public static void SetResellerColorStyle(IDialogService service, string value)
	{
		service.ResellerColorStyle = value;
	}
}
