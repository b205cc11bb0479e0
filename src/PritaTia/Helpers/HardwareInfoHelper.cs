/*
 * Builds a hardware fingerprint from WMI and registry queries and serializes it to JSON for the
 * API. Each getter catches its own failures and returns a fallback string (UNKNOWN or
 * UNKNOWN-WINDOWS-SERIAL) instead of throwing. GetHardwareDataJson calls every getter in turn on
 * each call, with no caching, so WMI is queried again each time.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Net.NetworkInformation;

namespace PritaTia.Helpers
{
    /// <summary>
    /// Helper para obtener información de hardware para recuperación por clonación
    /// </summary>
    public static partial class HardwareInfoHelper
    {
        /// <summary>
        /// Obtiene el número de serie del disco duro (C:)
        /// </summary>
        public static string GetHardDiskSerial()
        {
            try
            {
                var driveLetter = "C:";
                // The filter is built from a constant drive letter, so the query only ever matches
                // the C: logical disk.
                using var searcher = new ManagementObjectSearcher($"SELECT * FROM Win32_LogicalDisk WHERE DeviceID = '{driveLetter}'");
                
                foreach (ManagementObject drive in searcher.Get())
                {
                    // Only the first result counts; a null property yields an empty string, not
                    // UNKNOWN. UNKNOWN is returned only when no C: disk is found or WMI throws.
                    var volumeSerialNumber = drive["VolumeSerialNumber"]?.ToString() ?? "";
                    return volumeSerialNumber.Trim();
                }
                
                return "UNKNOWN";
            }
            catch
            {
                return "UNKNOWN";
            }
        }

        /// <summary>
        /// Obtiene el número de serie del procesador
        /// </summary>
        public static string GetCPUSerial()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor");
                
                foreach (ManagementObject processor in searcher.Get())
                {
                    // Only the first processor returned is read, and an empty ProcessorId comes
                    // back as an empty string.
                    var processorId = processor["ProcessorId"]?.ToString() ?? "";
                    return processorId.Trim();
                }
                
                return "UNKNOWN";
            }
            catch
            {
                return "UNKNOWN";
            }
        }

        /// <summary>
        /// Obtiene el serial del SSD/Disco principal (física)
        /// </summary>
        public static string GetSSDSerial()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_DiskDrive WHERE MediaType = 'Fixed hard disk media'");
                
                // Unlike the volume and CPU getters, blank serials are skipped, so the first fixed
                // disk with a non-blank serial wins. A machine with none gets UNKNOWN.
                foreach (ManagementObject drive in searcher.Get())
                {
                    var serialNumber = drive["SerialNumber"]?.ToString() ?? "";
                    if (!string.IsNullOrWhiteSpace(serialNumber))
                    {
                        return serialNumber.Trim();
                    }
                }
                
                return "UNKNOWN";
            }
            catch
            {
                return "UNKNOWN";
            }
        }

        /// <summary>
        /// Obtiene el serial de la Tarjeta Madre (Baseboard)
        /// </summary>
        public static string GetMotherboardSerial()
        {
            try
            {
                using var searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BaseBoard");
                
                foreach (ManagementObject board in searcher.Get())
                {
                    var serialNumber = board["SerialNumber"]?.ToString() ?? "";
                    if (!string.IsNullOrWhiteSpace(serialNumber))
                    {
                        return serialNumber.Trim();
                    }
                }
                
                return "UNKNOWN";
            }
            catch
            {
                return "UNKNOWN";
            }
        }

        /// <summary>
        /// Obtiene los datos de hardware en formato JSON
        /// </summary>
        public static string GetHardwareDataJson()
        {
            // The anonymous type's property names become the JSON keys as written, because
            // JsonSerializer keeps member names by default. The motherboard serial therefore
            // appears under the watSerial key.
            var data = new
            {
                hdSerial = GetHardDiskSerial(),
                ssdSerial = GetSSDSerial(),
                cpuSerial = GetCPUSerial(),
                watSerial = GetMotherboardSerial(), // Se envía como watSerial en la API
                windowsSerial = GetWindowsSerial(),
                clientVersion = GetBuildVersion(),
                computerName = GetComputerName()
            };

            // The WMI and registry getters never throw, so this JSON always carries their string
            // values, placeholders included.
            return System.Text.Json.JsonSerializer.Serialize(data);
        }

        /// <summary>
        /// Obtiene el Product ID de Windows (único e inmutable)
        /// </summary>
        public static string GetWindowsSerial()
        {
            try
            {
                // El Product ID es único e inmutable, se genera al instalar Windows
                using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
                
                // A missing subkey or missing ProductId value falls through to the DriverSignature
                // subkey instead of failing.
                if (key != null)
                {
                    var productId = key.GetValue("ProductId");
                    if (productId != null)
                    {
                        return productId.ToString();
                    }
                }

                using var keyFallback = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\DriverSignature");
                
                // If that subkey exists but has no Build value, ToString throws on null, and the
                // catch below returns the fallback text.
                return keyFallback?.GetValue("Build").ToString() ?? "UNKNOWN-WINDOWS-SERIAL";
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Error obteniendo Windows serial: {ex.Message}");
                return "UNKNOWN-WINDOWS-SERIAL";
            }
        }

        /// <summary>
        /// Obtiene la versión de build del cliente
        /// </summary>
        public static string GetBuildVersion()
        {
            // Constant version string sent as clientVersion in the fingerprint JSON.
            return "1.0.0-beta";
        }
    }
}
