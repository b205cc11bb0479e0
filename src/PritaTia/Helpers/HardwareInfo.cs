/*
 * Gathers identifiers for this machine into a HardwareInfo: the Windows product id from the
 * registry, the processor id, the serial of the first fixed disk and the baseboard serial from WMI,
 * and the machine name. Each lookup catches its own errors and returns null or an UNKNOWN text
 * (the lookups of HardwareInfoHelper.cs), so one missing value never
 * stops the others. Fingerprint is not filled here, and BuildVersion takes Constants.AppVersion
 * when the object is created.
 */
using System;
using System.Data;
using System.Management;
using Microsoft.Win32;

namespace PritaTia.Helpers;

/// <summary>
/// Helper for retrieving hardware information
/// </summary>
public class HardwareInfo
{
    public string? WindowsSerial { get; set; }
    public string? CPUSerial { get; set; }
    public string? SSDSerial { get; set; }
    public string? MotherboardSerial { get; set; }
    public string? ComputerName { get; set; }
    public string? BuildVersion { get; set; } = Constants.AppVersion; // App version
    public string? Fingerprint { get; set; }
}

/// <summary>
/// Helper for hardware identification (WMI queries)
/// </summary>
public static partial class HardwareInfoHelper
{
    public static HardwareInfo GetHardwareInfo()
    {
        var hwInfo = new HardwareInfo
        {
            WindowsSerial = GetWindowsSerial(),
            CPUSerial = GetCPUSerial(),
            SSDSerial = GetSSDSerial(),
            MotherboardSerial = GetMotherboardSerial(),
            ComputerName = GetComputerName()
        };

        return hwInfo;
    }

    private static string? GetWindowsProductId()
    {
        try
        {
            using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            // A missing key or value yields null rather than an exception.
            return key?.GetValue("ProductId")?.ToString();
        }
        catch
        {
            return null;
        }
    }

    private static string? GetDiskSerial()
    {
        try
        {
            // Index = 0 selects the drive Windows numbers first; when no such drive exists the
            // method returns null.
            using var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_DiskDrive WHERE Index = 0");
            foreach (ManagementObject obj in searcher.Get())
            {
                return obj["SerialNumber"]?.ToString();
            }
        }
        catch
        {
            // Ignore
        }
        return null;
    }

    /// <summary>
    /// Obtiene el nombre de la computadora
    /// </summary>
    private static string? GetComputerName()
    {
        try
        {
            return Environment.MachineName;
        }
        catch
        {
            return null;
        }
    }
}
