/*
 * Sets the Code of one fault code entry belonging to the main view model.
 */
using PritaTia.ViewModels;

internal static class DtcErrorCodeWriter
{
	public static void SetCode(MainViewModel.DtcErrorViewModel error, string value)
	{
		error.Code = value;
	}
}
