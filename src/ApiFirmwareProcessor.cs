/*
 * Sends a firmware processing request with credentials and a processing result to the API service,
 * and returns the service's flag, result and string tuple as given.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Models;
using PritaTia.Services;

internal static class ApiFirmwareProcessor
{
	public static Task<ValueTuple<bool, ProcessingResult, string>> RunProcessFirmwareAsync(ApiService service, string login, string password, ProcessingResult result)
	{
		return service.ProcessFirmwareAsync(login, password, result);
	}
}
