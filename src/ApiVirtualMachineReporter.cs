/*
 * Reports a virtual machine to the API service under the given credentials and returns its
 * boolean-and-string tuple.
 */
using System;
using System.Threading.Tasks;
using PritaTia.Services;

internal static class ApiVirtualMachineReporter
{
	public static Task<ValueTuple<bool, string>> ReportVirtualMachineAsync(ApiService service, string login, string password)
	{
		return service.ReportVirtualMachineAsync(login, password);
	}
}
