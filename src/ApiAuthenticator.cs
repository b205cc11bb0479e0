/*
 * Passes credentials to the API service's authentication and returns its six-part result, which
 * includes a user, a processing result and a device type, unchanged.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Models;
using PritaTia.Services;

internal static class ApiAuthenticator
{
	public static Task<ValueTuple<bool, User, string, ProcessingResult, string, DeviceType>> AuthenticateUserAsync(ApiService service, string login, string password)
	{
		return service.AuthenticateAsync(login, password);
	}
}
