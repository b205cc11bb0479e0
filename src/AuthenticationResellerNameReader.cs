/*
 * Reads the reseller name currently held by the authentication service.
 */
using PritaTia.Services;

internal static class AuthenticationResellerNameReader
{
	public static string GetResellerName(AuthenticationService service)
	{
		return service.ResellerName;
	}
}
