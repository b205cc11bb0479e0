/*
 * Collects machine identifiers and bundles them into a HardwareInfo: a product serial from an HKLM
 * registry key, processor, baseboard and disk serials from WMI queries, the computer name, and the
 * OS build number. Each WMI getter returns the first result object whose property is non-empty.
 * Every serial getter catches every exception and returns an empty string, so GetHardwareInfo
 * always gets non-null strings, with empty meaning the value is unavailable.
 */
using System;
using System.Management;
using Microsoft.Win32;

namespace PritaTia.Helpers
{
    /// <summary>
    /// 硬件信息收集辅助类
    /// </summary>
    public static partial class HardwareInfoHelper
    {
        /// <summary>
        /// 从注册表读取Windows序列号
        /// </summary>
        /// <returns>Windows序列号</returns>
        public static string GetWindowsSerial()
        {
            try
            {
                // OpenSubKey returns null for a missing key, and using closes the key handle
                // afterwards.
                using var key = Registry.LocalMachine.OpenSubKey(ProductRegistryPath);
                if (key != null)
                {
                    // The as cast turns a non-string value, such as a DWORD, into null, which then
                    // becomes an empty string.
                    return key.GetValue(WindowsSerialValueName) as string ?? string.Empty;
                }
            }
            catch
            {
                // 获取失败时返回空字符串，这是一个有效的状态
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        /// <returns>CPU序列号</returns>
        public static string GetCPUSerial()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher(ProcessorQuery);
                // On machines with several processors, the first non-empty ProcessorId wins and
                // the rest are ignored.
                foreach (ManagementObject obj in searcher.Get())
                {
                    object? serialObj = obj["ProcessorId"];
                    if (serialObj != null)
                    {
                        // ToString may return null, so the result is checked again before it is
                        // returned.
                        string? serialStr = serialObj.ToString();
                        if (!string.IsNullOrEmpty(serialStr))
                        {
                            return serialStr;
                        }
                    }
                }
            }
            catch
            {
                // 获取失败时返回空字符串，这是一个有效的状态
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        /// <returns>主板序列号</returns>
        public static string GetMotherboardSerial()
        {
            try
            {
               
                using var searcher = new ManagementObjectSearcher(BaseBoardQuery);
                foreach (ManagementObject obj in searcher.Get())
                {
                    object? serialObj = obj[SerialNumberProperty];
                    if (serialObj != null)
                    {
                        string? serialStr = serialObj.ToString();
                        if (!string.IsNullOrEmpty(serialStr))
                        {
                            // This is returned exactly as WMI gives it, without the Trim used for
                            // disk serials.
                            return serialStr;
                        }
                    }
                }
            }
            catch
            {
                // 获取失败时返回空字符串，这是一个有效的状态
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取SSD序列号
        /// </summary>
        /// <returns>SSD序列号</returns>
        public static string GetSSDSerial()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher(DiskDriveQuery);
                foreach (ManagementObject obj in searcher.Get())
                {
                    object? serialObj = obj[SerialNumberProperty];
                    if (serialObj != null)
                    {
                        string? serialStr = serialObj.ToString();
                        // Emptiness is tested before trimming, so a serial of only spaces returns
                        // as an empty string after Trim instead of moving on to the next drive.
                        if (!string.IsNullOrEmpty(serialStr))
                        {
                            // 返回第一个有效的磁盘驱动器序列号
                            return serialStr.Trim();
                        }
                    }
                }
            }
            catch
            {
                // 获取失败时返回空字符串，这是一个有效的状态
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取计算机名
        /// </summary>
        /// <returns>计算机名</returns>
        public static string GetComputerName()
        {
            // The result comes entirely from SystemInfoSource, with no exception handling here.
            return SystemInfoSource.GetComputerName();
        }

        /// <summary>
        /// 获取操作系统构建版本
        /// </summary>
        /// <returns>构建版本</returns>
        public static string GetBuildVersion()
        {
            // Only the build part is kept, so version 10.0.19045 gives "19045".
            return Environment.OSVersion.Version.Build.ToString();
        }

        /// <summary>
        /// 收集所有硬件信息
        /// </summary>
        /// <returns>硬件信息对象</returns>
        public static HardwareInfo GetHardwareInfo()
        {
            // The getters run once each, in this order, and one failing leaves only its own field
            // empty.
            return new HardwareInfo
            {
                WindowsSerial = GetWindowsSerial(),
                CPUSerial = GetCPUSerial(),
                MotherboardSerial = GetMotherboardSerial(),
                SSDSerial = GetSSDSerial(),
                ComputerName = GetComputerName(),
                BuildVersion = GetBuildVersion()
            };
        }
    }

    /// <summary>
    /// 硬件信息数据结构
    /// </summary>
    public class HardwareInfo
    {
        /// <summary>
        /// Every property defaults to an empty string, so an unset property is never null.
        /// </summary>
        public string WindowsSerial { get; set; } = string.Empty;
        public string CPUSerial { get; set; } = string.Empty;
        public string SSDSerial { get; set; } = string.Empty;
        public string MotherboardSerial { get; set; } = string.Empty;
        public string ComputerName { get; set; } = string.Empty;
        public string BuildVersion { get; set; } = string.Empty;
    }
}
