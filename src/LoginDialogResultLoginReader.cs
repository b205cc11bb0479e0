/*
 * Reads the login name held in a login dialog result.
 */
using PritaTia.Views;

internal static class LoginDialogResultLoginReader
{
	public static string GetLogin(LoginDialogResult result)
	{
		return result.Login;
	}
}
