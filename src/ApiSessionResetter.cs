/*
 * Asks the API service to reset the session for the given credentials and returns its tuple.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Services;

internal static class ApiSessionResetter
{
	public static Task<ValueTuple<bool, string>> ResetApiSessionAsync(ApiService service, string login, string password)
	{
		return service.ResetSessionAsync(login, password);
	}
}
