/*
 * Passes a login and password to the authentication service and returns its boolean-and-string
 * tuple without inspecting it.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Services;

internal static class AuthenticationAuthenticator
{
	public static Task<ValueTuple<bool, string>> AuthenticateWithCredentialsAsync(AuthenticationService service, string login, string password)
	{
		return service.AuthenticateAsync(login, password);
	}
}
