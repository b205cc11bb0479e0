/*
 * Sends a save-file request with credentials and a processing result to the API service, and
 * returns the service's flag, result and string tuple as given.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Models;
using PritaTia.Services;

internal static class ApiSaveFileExecutor
{
	public static Task<ValueTuple<bool, ProcessingResult, string>> RunSaveFileAsync(ApiService service, string login, string password, ProcessingResult result)
	{
		return service.ExecuteSaveFileAsync(login, password, result);
	}
}
