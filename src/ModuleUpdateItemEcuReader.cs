/*
 * Reads the ECU string from a module update item and returns it unchanged.
 */
using PritaTia.Services;

internal static class ModuleUpdateItemEcuReader
{
	public static string GetEcu(ModuleUpdateItem item)
	{
		return item.ECU;
	}
}
