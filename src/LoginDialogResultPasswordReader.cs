/*
 * Reads the password held in a login dialog result.
 */
using PritaTia.Views;

internal static class LoginDialogResultPasswordReader
{
	public static string GetPassword(LoginDialogResult result)
	{
		return result.Password;
	}
}
