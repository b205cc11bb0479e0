/*
 * Runs the authentication service's module query and returns its flag, module list, update info
 * and string as one tuple.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaTia.Models;
using PritaTia.Services;

internal static class AuthenticationModulesFetcher
{
	public static Task<ValueTuple<bool, List<Module>, ModuleUpdateInfo, string>> GetModulesAsync(AuthenticationService service)
	{
		return service.GetModulesAsync();
	}
}
