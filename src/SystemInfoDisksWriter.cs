/*
 * Replaces the disk list on a system info object with the given list.
 */
using System.Collections.Generic;
using PritaTia.Helpers;

internal static class SystemInfoDisksWriter
{
	public static void SetDisks(SystemInfo info, List<DiskInfo> disks)
	{
		info.Disks = disks;
	}
}
