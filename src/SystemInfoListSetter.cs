/*
 * Signature matching the running-process and running-service list writers of system info.
 */
using System.Collections.Generic;
using PritaTia.Helpers;

public delegate void SystemInfoListSetter(SystemInfo info, List<string> values);
