/*
 * Gathers a snapshot of the machine into a SystemInfo object. The snapshot holds network adapters
 * with their IP settings, physical disks, every running process with its owner and command line,
 * and running services. It also holds the UAC registry policy, the real-time status from the
 * Defender WMI provider, and the hardware IDs of display-class devices. GetDetailedSystemInfo
 * calls each collector in turn and stores what it returns. Each collector catches its own errors
 * and returns what it gathered so far, or a fixed text for the two status checks, so a failing
 * source leaves empty lists or default strings. Data comes from WMI, the registry,
 * System.Net.NetworkInformation and native SetupAPI calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace PritaTia.Helpers;

/// <summary>
/// One entry per network interface; the IP, mask, gateway, DNS and GUID fields stay empty when no
/// IP-enabled WMI configuration matches the interface.
/// </summary>
public class NetworkAdapterInfo
{
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string MacAddress { get; set; } = string.Empty;
    public string IpAddress { get; set; } = string.Empty;
    public string SubnetMask { get; set; } = string.Empty;
    public string Gateway { get; set; } = string.Empty;
    public string Dns { get; set; } = string.Empty;
    public string AdapterGuid { get; set; } = string.Empty;
    public bool IsWifi { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsVpn { get; set; }
}

/// <summary>
/// Filled from Win32_DiskDrive; missing text values become "Desconocido" and a missing size becomes
/// 0.
/// </summary>
public class DiskInfo
{
    public string Model { get; set; } = string.Empty;
    public string SerialNumber { get; set; } = string.Empty;
    public string InterfaceType { get; set; } = string.Empty;
    public string MediaType { get; set; } = string.Empty;
    public ulong SizeBytes { get; set; }
}

/// <summary>
/// As filled here, Status is always "Running"; Path and CommandLine hold a placeholder text when
/// the real value could not be read.
/// </summary>
public class ProcessInfo
{
    public string Name { get; set; } = string.Empty;
    public int Pid { get; set; }
    public string User { get; set; } = string.Empty;
    public int SessionId { get; set; }
    public string? Path { get; set; }
    public string? CommandLine { get; set; }
    public bool IsService { get; set; }
    public string Status { get; set; } = string.Empty;
}

/// <summary>
/// Every list starts empty and every string has a default, so the object can be read even when a
/// collector fails.
/// </summary>
public class SystemInfo
{
    public List<NetworkAdapterInfo> NetworkAdapters { get; set; } = new();
    public List<DiskInfo> Disks { get; set; } = new();
    public List<ProcessInfo> ProcessDetails { get; set; } = new();
    public List<string> RunningServices { get; set; } = new();
    public List<string> RunningProcesses { get; set; } = new();
    public string OsCaption { get; set; } = string.Empty;
    public string OsVersion { get; set; } = string.Empty;
    public string OsBuildNumber { get; set; } = string.Empty;
    public string OsArchitecture { get; set; } = string.Empty;
    public string UacPolicyValue { get; set; } = "Desconocido";
    public string DefenderStatus { get; set; } = "No detectado";
    public List<string> VirtualPnpDeviceIds { get; set; } = new();
}

/// <summary>
/// Helper para obtener información de sistema ultra-detallada a nivel de hardware y software.
/// Ayuda en la detección de emuladores virtuales, antidetección y suites de seguridad.
/// </summary>
public static class SystemInfoHelper
{
    public static SystemInfo GetDetailedSystemInfo()
    {
        var systemInfo = new SystemInfo();

        // The collectors run in sequence inside one try. Each catches its own exceptions, so this
        // outer catch only sees failures outside them; such a failure skips the remaining steps
        // and leaves their properties at their defaults.
        try
        {
            // 1. Información de Adaptadores de Red
            systemInfo.NetworkAdapters = GetNetworkAdapters();

            // 2. Información Física de Discos (Hardware IDs)
            systemInfo.Disks = GetPhysicalDisks();

            // 3. Listado Detallado de Procesos en Ejecución y sus usuarios
            systemInfo.ProcessDetails = GetRunningProcessesDetails();

            // 4. Servicios del Sistema Activos
            systemInfo.RunningServices = GetRunningServices();

            // 5. Políticas de seguridad del kernel y antivirus
            systemInfo.UacPolicyValue = GetUacPolicyValue();
            systemInfo.DefenderStatus = GetDefenderStatus();

            // 6. Detección activa de dispositivos virtuales inyectados a bajo nivel en PnP
            systemInfo.VirtualPnpDeviceIds = GetVirtualPnpDeviceIds();
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine($"Error al obtener información de sistema ultra detallada: {ex.Message}");
        }

        return systemInfo;
    }

    #region Network Adapters Info

    private static List<NetworkAdapterInfo> GetNetworkAdapters()
    {
        var adapters = new List<NetworkAdapterInfo>();

        try
        {
            // Every interface the OS reports is listed, connected or not; WMI is used only to add
            // IP details.
            var netAdapters = NetworkInterface.GetAllNetworkInterfaces();

            // Only configurations with IPEnabled = TRUE come back, so an adapter without IP
            // binding gets no address, gateway, DNS or GUID.
            using var mgmtSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE");
            var ipConfigs = mgmtSearcher.Get();

            foreach (var netAdapter in netAdapters)
            {
                // The MAC is written as colon-separated uppercase hex, so bytes 0A 1B 2C 3D 4E 5F
                // become "0A:1B:2C:3D:4E:5F"; an interface with no hardware address gives an empty
                // string.
                var info = new NetworkAdapterInfo
                {
                    Name = netAdapter.Name,
                    Description = netAdapter.Description,
                    MacAddress = string.Join(":", netAdapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))),
                    IsWifi = netAdapter.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211,
                    IsEnabled = netAdapter.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up
                };

                foreach (ManagementObject mgmt in ipConfigs)
                {
                    var desc = mgmt["Description"]?.ToString() ?? "";
                    var guid = mgmt["SettingID"]?.ToString() ?? "";
                    var macFromMgmt = mgmt["MACAddress"]?.ToString() ?? "";
                    
                    // A configuration matches by description, ignoring case, or by MAC once both
                    // sides use dashes, so "0a:1b:..." and "0A:1B:..." compare equal. The
                    // non-empty check on the WMI MAC keeps two address-less entries from matching
                    // each other.
                    if (string.Equals(desc, netAdapter.Description, StringComparison.OrdinalIgnoreCase) || 
                        (!string.IsNullOrEmpty(macFromMgmt) && string.Equals(macFromMgmt.Replace(":", "-"), info.MacAddress.Replace(":", "-"), StringComparison.OrdinalIgnoreCase)))
                    {
                        // Only the first value of each multi-valued field is kept, whichever
                        // address family WMI lists first; DNS servers are the exception and are
                        // all joined with ", ".
                        if (mgmt["IPAddress"] is string[] ips && ips.Length > 0)
                        {
                            info.IpAddress = ips[0];
                        }

                        if (mgmt["IPSubnet"] is string[] subnets && subnets.Length > 0)
                        {
                            info.SubnetMask = subnets[0];
                        }

                        if (mgmt["DefaultIPGateway"] is string[] gateways && gateways.Length > 0)
                        {
                            info.Gateway = gateways[0];
                        }

                        if (mgmt["DNSServerSearchOrder"] is string[] dns && dns.Length > 0)
                        {
                            info.Dns = string.Join(", ", dns);
                        }

                        info.AdapterGuid = guid;
                        // The first matching configuration wins; later ones for the same interface
                        // are not read.
                        break;
                    }
                }

                adapters.Add(info);
            }
        }
        catch
        {
            // Ignorar errores de red
        }

        return adapters;
    }

    #endregion

    #region Physical Disks Info

    private static List<DiskInfo> GetPhysicalDisks()
    {
        var disks = new List<DiskInfo>();

        try
        {
            // Lists every physical drive WMI reports, in the order WMI returns them; text values
            // are trimmed of surrounding spaces.
            using var searcher = new ManagementObjectSearcher("SELECT Model, SerialNumber, InterfaceType, MediaType, Size FROM Win32_DiskDrive");
            foreach (ManagementObject disk in searcher.Get())
            {
                // Missing text fields become "Desconocido" and a missing Size becomes 0; the size
                // is kept in bytes, as WMI reports it.
                disks.Add(new DiskInfo
                {
                    Model = disk["Model"]?.ToString()?.Trim() ?? "Desconocido",
                    SerialNumber = disk["SerialNumber"]?.ToString()?.Trim() ?? "Desconocido",
                    InterfaceType = disk["InterfaceType"]?.ToString()?.Trim() ?? "Desconocido",
                    MediaType = disk["MediaType"]?.ToString()?.Trim() ?? "Desconocido",
                    SizeBytes = disk["Size"] != null ? Convert.ToUInt64(disk["Size"]) : 0
                });
            }
        }
        catch
        {
            // Ignorar errores de WMI discos
        }

        return disks;
    }

    #endregion

    #region Detailed Processes Info

    /// <summary>
    /// Obtiene un listado detallado de procesos en ejecución con nombre, PID, usuario y ruta.
    /// Útil para detectar bloqueos de vendors o procesos de antidetección (EmuBox_Monitor, etc).
    /// </summary>
    private static List<ProcessInfo> GetRunningProcessesDetails()
    {
        var procList = new List<ProcessInfo>();

        try
        {
            // MainModule, SessionId and the WMI lookup each have their own try, so a process that
            // refuses one of them is still listed, with placeholder values.
            var processes = System.Diagnostics.Process.GetProcesses();
            // Read once, then compared with every process name in the loop below.
            var runningServicesList = GetRunningServices();

            foreach (var p in processes)
            {
                // Placeholders kept when a lookup fails: "N/D" means not obtained, "Acceso
                // denegado" means MainModule threw, and "Desconocido" means no owner came back.
                string path = "N/D";
                string cmdline = "N/D";
                string owner = "Desconocido";
                int sessionId = 0;
                bool isSvc = false;

                try
                {
                    // MainModule throws when the process cannot be opened; the catch records
                    // "Acceso denegado", which the WMI step below then tries to replace with
                    // ExecutablePath.
                    if (p.MainModule != null) path = p.MainModule.FileName ?? "Ruta limitada";
                }
                catch { path = "Acceso denegado"; }

                try
                {
                    sessionId = p.SessionId;
                }
                catch { sessionId = 0; }

                try
                {
                    // Obtener Propietario usando WMI Win32_Process para cada PID
                    string query = $"SELECT * FROM Win32_Process WHERE ProcessId = {p.Id}";
                    // One WMI query per process, so the total time grows with the number of
                    // running processes.
                    using var mgmt = new ManagementObjectSearcher(query);
                    using var collection = mgmt.Get();
                    
                    foreach (ManagementObject obj in collection)
                    {
                        var ownerArgs = new object?[2];
                        obj.InvokeMethod("GetOwner", ownerArgs);
                        string domain = ownerArgs[1]?.ToString() ?? "";
                        string username = ownerArgs[0]?.ToString() ?? "Desconocido";
                        owner = string.IsNullOrEmpty(domain) ? username : $"{domain}\\{username}";
                        
                        cmdline = obj["CommandLine"]?.ToString() ?? "N/D";
                        
                        // Path alternativo si MainModule falló por permisos
                        if (path == "Acceso denegado" || path == "N/D")
                        {
                            // Only the two failure placeholders are replaced, so a path from
                            // MainModule, or "Ruta limitada", is kept; when WMI has no
                            // ExecutablePath either, the result is "N/D".
                            path = obj["ExecutablePath"]?.ToString() ?? "N/D";
                        }
                        break; // solo 1 registro por PID
                    }
                }
                catch { }

                // Determinar si es un servicio
                string pName = p.ProcessName;
                // Compares the process name with running service names, ignoring case: a process
                // named "spooler" matches the service "Spooler", while a process whose name
                // differs from every service name stays false.
                foreach (var svc in runningServicesList)
                {
                    if (string.Equals(svc, pName, StringComparison.OrdinalIgnoreCase))
                    {
                        isSvc = true;
                        break;
                    }
                }

                procList.Add(new ProcessInfo
                {
                    Name = p.ProcessName,
                    Pid = p.Id,
                    User = owner,
                    SessionId = sessionId,
                    Path = path,
                    CommandLine = cmdline,
                    IsService = isSvc,
                    Status = "Running"
                });
            }
        }
        catch
        {
            // Ignorar excepciones de acceso a procesos del sistema
        }

        return procList;
    }

    #endregion

    #region Services Info

    /// <summary>
    /// Obtiene los servicios de Windows que están corriendo actualmente.
    /// </summary>
    private static List<string> GetRunningServices()
    {
        var services = new List<string>();

        try
        {
            // The WQL filter on State returns only services that are running now; Name is the
            // service's short name, not its display name.
            using var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_Service WHERE State = 'Running'");
            foreach (ManagementObject service in searcher.Get())
            {
                // A service without a Name adds an empty string, which no process name matches.
                services.Add(service["Name"]?.ToString() ?? "");
            }
        }
        catch
        {
            // Ignorar errores de WMI
        }

        return services;
    }

    #endregion

    #region Kernel Policies & Antivirus detection

    /// <summary>
    /// Lee la política del registro EnableLUA que controla el UAC (User Account Control).
    /// </summary>
    private static string GetUacPolicyValue()
    {
        try
        {
            // Reads EnableLUA under this key: a value of 0 reports UAC disabled and any other
            // value enabled; a missing key or value, or a read error, gives "UAC Desconocido".
            using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System");
            var val = key?.GetValue("EnableLUA");
            if (val != null)
                return val.ToString() == "0" ? "UAC Desactivado" : "UAC Activado";
        }
        catch { }

        return "UAC Desconocido";
    }

    /// <summary>
    /// Verifica el estado del antivirus de Windows Defender en tiempo real mediante WMI.
    /// </summary>
    private static string GetDefenderStatus()
    {
        try
        {
            // Queries the Defender provider's own WMI namespace; if the namespace is absent or the
            // query fails, the fallback text below is returned.
            using var searcher = new ManagementObjectSearcher(@"root\Microsoft\Windows\Defender", "SELECT * FROM MSFT_MpComputerStatus");
            foreach (ManagementObject obj in searcher.Get())
            {
                // Only the first instance is read, and a null RealTimeProtectionEnabled counts as
                // inactive; an empty result set falls through to the fallback text.
                bool realTimeEnabled = (bool)(obj["RealTimeProtectionEnabled"] ?? false);
                return realTimeEnabled ? "Windows Defender Activo" : "Windows Defender Pausado/Inactivo";
            }
        }
        catch { }

        return "Antivirus No Detectado / De Terceros";
    }

    #endregion

    #region Virtual PnP & Hardware Devices Detection

    /// <summary>
    /// Escanea todo el bus PnP (Plug & Play) del sistema para obtener los HardwareIDs 
    /// de los dispositivos montados de clase Display (tarjetas de video) usando SetupAPI.
    /// Detecta ID de Vendor/Device virtuales (<c>VEN_80EE&amp;DEV_BEEF</c>) a bajo nivel con SetupAPI.
    /// </summary>
    private static List<string> GetVirtualPnpDeviceIds()
    {
        var ids = new List<string>();
        try
        {
            // Clase Display: GUID {4d36e968-e325-11ce-bfc1-08002be10318}
            Guid displayGuid = new Guid("{4d36e968-e325-11ce-bfc1-08002be10318}");
            // DIGCF_PRESENT limits the set to devices present now, so display adapters that were
            // installed and later removed are left out.
            IntPtr devInfo = SetupDiGetClassDevs(ref displayGuid, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT);
            
            // SetupDiGetClassDevs reports failure with INVALID_HANDLE_VALUE, which is -1 as a
            // pointer; zero is rejected too, and either way the list stays empty.
            if (devInfo != (IntPtr)(-1) && devInfo != IntPtr.Zero)
            {
                try
                {
                    SP_DEVINFO_DATA devData = new SP_DEVINFO_DATA();
                    // cbSize must hold the marshalled size of the structure before the first
                    // enumeration call, or SetupAPI rejects it; Marshal.SizeOf follows the pointer
                    // width because Reserved is an IntPtr.
                    devData.cbSize = Marshal.SizeOf(devData);
                    
                    // Enumerates by index from 0 until SetupDiEnumDeviceInfo returns false, which
                    // it does once the index passes the last device.
                    for (uint i = 0; SetupDiEnumDeviceInfo(devInfo, i, ref devData); i++)
                    {
                        // A fresh 512-byte buffer per device; a device whose hardware ID list
                        // needs more space makes the call return false and is skipped.
                        byte[] buf = new byte[512];
                        if (SetupDiGetDeviceRegistryProperty(devInfo, ref devData, SPDRP_HARDWAREID, out uint propType, buf, (uint)buf.Length, out uint size))
                        {
                            // The hardware ID property is a multi-string: UTF-16 IDs separated by
                            // NUL characters and ending with a double NUL. Decoding the returned
                            // size and trimming trailing NULs keeps all IDs in one string with NUL
                            // separators inside, so "A\0B\0\0" becomes "A\0B".
                            string str = Encoding.Unicode.GetString(buf, 0, (int)size);
                            ids.Add(str.TrimEnd('\0'));
                        }
                    }
                }
                finally
                {
                    // Destroying the set in finally frees the native device list even if the loop
                    // throws.
                    SetupDiDestroyDeviceInfoList(devInfo);
                }
            }
        }
        catch
        {
            // Ignorar excepciones
        }
        return ids;
    }

    #region SetupAPI Natives

    private const int DIGCF_PRESENT = 0x00000002;
    private const int SPDRP_HARDWAREID = 0x00000001;

    /// <summary>
    /// Sequential layout with these field types matches the native structure, so SetupAPI can read
    /// and write it through the ref parameters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct SP_DEVINFO_DATA
    {
        public int cbSize;
        public Guid ClassGuid;
        public uint DevInst;
        public IntPtr Reserved;
    }

    [DllImport("setupapi.dll", SetLastError = true)]
    private static extern IntPtr SetupDiGetClassDevs(
        ref Guid ClassGuid,
        IntPtr Enumerator,
        IntPtr hwndParent,
        int Flags);

    [DllImport("setupapi.dll", SetLastError = true)]
    private static extern bool SetupDiEnumDeviceInfo(
        IntPtr DeviceInfoSet,
        uint MemberIndex,
        ref SP_DEVINFO_DATA DeviceInfoData);

    /// <summary>
    /// The Unicode charset binds this call to the wide-character entry point, which is why the
    /// buffer is decoded with Encoding.Unicode.
    /// </summary>
    [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    private static extern bool SetupDiGetDeviceRegistryProperty(
        IntPtr DeviceInfoSet,
        ref SP_DEVINFO_DATA DeviceInfoData,
        int Property,
        out uint PropertyRegDataType,
        byte[] PropertyBuffer,
        uint PropertyBufferSize,
        out uint RequiredSize);

    [DllImport("setupapi.dll", SetLastError = true)]
    private static extern bool SetupDiDestroyDeviceInfoList(
        IntPtr DeviceInfoSet);

    #endregion

    #endregion
}
