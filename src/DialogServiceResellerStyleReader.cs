/*
 * Reads the reseller color style from the concrete dialog service class.
 */
using PritaTia.Services;

internal static class DialogServiceResellerStyleReader
{
	public static string GetResellerColorStyle(DialogService service)
	{
		return service.ResellerColorStyle;
	}
}
