/*
 * Asks the authentication service to reset its session and returns the service's flag-and-string
 * tuple unchanged.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Services;

internal static class AuthenticationSessionResetter
{
	public static Task<ValueTuple<bool, string>> ResetAuthSessionAsync(AuthenticationService service)
	{
		return service.ResetSessionAsync();
	}
}
