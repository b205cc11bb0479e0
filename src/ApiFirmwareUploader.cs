/*
 * Uploads firmware held in a processing result to the API service with credentials, and returns
 * the service's flag, result and string tuple as given.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Models;
using PritaTia.Services;

internal static class ApiFirmwareUploader
{
	public static Task<ValueTuple<bool, ProcessingResult, string>> RunUploadFirmwareAsync(ApiService service, string login, string password, ProcessingResult result)
	{
		return service.UploadFirmwareAsync(login, password, result);
	}
}
