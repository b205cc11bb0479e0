/*
 * Returns the created-or-modified timestamp stored on a module update item.
 */
using System;
using PritaTia.Services;

internal static class ModuleUpdateItemDateReader
{
	public static DateTime GetCreatedModifiedDate(ModuleUpdateItem item)
	{
		return item.CreatedModifiedDate;
	}
}
