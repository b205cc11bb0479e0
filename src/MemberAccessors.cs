/*
 * Wraps single property reads, property writes and framework calls in static methods so each can
 * be passed as a method group matching a delegate signature. It also adds small key types that
 * turn a string or int into an int through implicit conversions. The accessors do no checks of
 * their own: a null target throws NullReferenceException at the member access, and any validation
 * lies in the property or framework method being forwarded to. Each key type holds one int, built
 * by packing the first two characters of a string, by parsing, or by XOR with a fixed constant.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

/// <summary>
/// Each ProcessingResult setter takes the target first and the value second, matching the
/// two-argument setter delegates.
/// </summary>
internal static class ProcessingResultFileHashSetter {
    public static void SetUpdateFileHash(PritaTia.Models.ProcessingResult result, string value) {
        result.UpdateFileHash = value;
    }
}

internal static class ProcessingResultMandatorySetter {
    public static void SetUpdateIsMandatory(PritaTia.Models.ProcessingResult result, bool value) {
        result.UpdateIsMandatory = value;
    }
}

internal static class ProcessingResultFileNameSetter {
    public static void SetFileName(PritaTia.Models.ProcessingResult result, string value) {
        result.FileName = value;
    }
}

internal static class ProcessingResultMethodNameSetter {
    public static void SetMethodName(PritaTia.Models.ProcessingResult result, string value) {
        result.MethodName = value;
    }
}

/// <summary>
/// Writes OriFile, a property whose name differs from the method name. The same holds for ModFile
/// below.
/// </summary>
internal static class ProcessingResultOriginalFileSetter {
    public static void SetOriginalFile(PritaTia.Models.ProcessingResult result, byte[] value) {
        result.OriFile = value;
    }
}

internal static class ProcessingResultModifiedFileSetter {
    public static void SetModifiedFile(PritaTia.Models.ProcessingResult result, byte[] value) {
        result.ModFile = value;
    }
}

internal static class ProcessingResultFeaturesSetter {
    public static void SetFeatures(PritaTia.Models.ProcessingResult result, PritaTia.Models.FeatureFlags value) {
        result.Features = value;
    }
}

internal static class ProcessingResultFeaturesFoundSetter {
    public static void SetFeaturesFound(PritaTia.Models.ProcessingResult result, PritaTia.Models.FeatureFoundFlags value) {
        result.FeaturesFound = value;
    }
}

internal static class ProcessingResultFeaturesExecutedSetter {
    public static void SetFeaturesExecuted(PritaTia.Models.ProcessingResult result, PritaTia.Models.FeatureExecuteFlags value) {
        result.FeaturesExecuted = value;
    }
}

internal static class OperatingSystemVersionGetter {
    public static string GetVersionString(OperatingSystem operatingSystem) {
        return operatingSystem.VersionString;
    }
}

internal static class HardwareInfoCpuSerialSetter {
    public static void SetCpuSerial(PritaTia.Helpers.HardwareInfo info, string value) {
        info.CPUSerial = value;
    }
}

internal static class HardwareInfoSsdSerialSetter {
    public static void SetSsdSerial(PritaTia.Helpers.HardwareInfo info, string value) {
        info.SSDSerial = value;
    }
}

internal static class HardwareInfoMotherboardSerialSetter {
    public static void SetMotherboardSerial(PritaTia.Helpers.HardwareInfo info, string value) {
        info.MotherboardSerial = value;
    }
}

internal static class HardwareInfoComputerNameSetter {
    public static void SetComputerName(PritaTia.Helpers.HardwareInfo info, string value) {
        info.ComputerName = value;
    }
}

internal static class HardwareInfoBuildVersionSetter {
    public static void SetBuildVersion(PritaTia.Helpers.HardwareInfo info, string value) {
        info.BuildVersion = value;
    }
}

/// <summary>
/// StartsWith(char) returns false for an empty string rather than throwing.
/// </summary>
internal static class StringStartsWithChecker {
    public static bool StartsWithChar(string text, char value) {
        return text.StartsWith(value);
    }
}

/// <summary>
/// Returns -1 when the char is absent. A startIndex equal to the length is allowed and returns -1.
/// </summary>
internal static class StringIndexOfCharFinder {
    public static int IndexOfCharFrom(string text, char value, int startIndex) {
        return text.IndexOf(value, startIndex);
    }
}

/// <summary>
/// GetRawCertData returns the DER encoding of the whole certificate, not only its public key.
/// </summary>
internal static class CertificateRawDataGetter {
    public static byte[] GetRawData(System.Security.Cryptography.X509Certificates.X509Certificate certificate) {
        return certificate.GetRawCertData();
    }
}

internal static class CertificatePublicKeyGetter {
    public static System.Security.Cryptography.X509Certificates.PublicKey GetPublicKey(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        return certificate.PublicKey;
    }
}

/// <summary>
/// Returns the DER SubjectPublicKeyInfo, which holds the algorithm identifier and the key bytes.
/// </summary>
internal static class PublicKeySubjectInfoExporter {
    public static byte[] ExportSubjectInfo(System.Security.Cryptography.X509Certificates.PublicKey publicKey) {
        return publicKey.ExportSubjectPublicKeyInfo();
    }
}

/// <summary>
/// After Dispose the certificate's handle is released, so it must not be read again.
/// </summary>
internal static class CertificateDisposer {
    public static void DisposeCertificate(System.Security.Cryptography.X509Certificates.X509Certificate certificate) {
        certificate.Dispose();
    }
}

internal static class SystemInfoDisksSetter {
    public static void SetDisks(PritaTia.Helpers.SystemInfo info, List<PritaTia.Helpers.DiskInfo> value) {
        info.Disks = value;
    }
}

internal static class SystemInfoNetworkAdaptersSetter {
    public static void SetNetworkAdapters(PritaTia.Helpers.SystemInfo info, List<PritaTia.Helpers.NetworkAdapterInfo> value) {
        info.NetworkAdapters = value;
    }
}

internal static class SystemInfoProcessDetailsSetter {
    public static void SetProcessDetails(PritaTia.Helpers.SystemInfo info, List<PritaTia.Helpers.ProcessInfo> value) {
        info.ProcessDetails = value;
    }
}

internal static class SystemInfoRunningServicesSetter {
    public static void SetRunningServices(PritaTia.Helpers.SystemInfo info, List<string> value) {
        info.RunningServices = value;
    }
}

internal static class SystemInfoOsArchitectureSetter {
    public static void SetOsArchitecture(PritaTia.Helpers.SystemInfo info, string value) {
        info.OsArchitecture = value;
    }
}

internal static class NetworkInterfaceTypeGetter {
    public static NetworkInterfaceType GetInterfaceType(NetworkInterface networkInterface) {
        return networkInterface.NetworkInterfaceType;
    }
}

/// <summary>
/// Interfaces without a hardware address can report an empty address, so ReadAddressBytes may
/// return zero bytes.
/// </summary>
internal static class NetworkInterfacePhysicalAddressGetter {
    public static PhysicalAddress GetPhysicalAddress(NetworkInterface networkInterface) {
        return networkInterface.GetPhysicalAddress();
    }
}

internal static class PhysicalAddressBytesReader {
    public static byte[] ReadAddressBytes(PhysicalAddress address) {
        return address.GetAddressBytes();
    }
}

internal static class NetworkInterfaceDescriptionGetter {
    public static string GetDescription(NetworkInterface networkInterface) {
        return networkInterface.Description;
    }
}

internal static class NetworkAdapterInfoDescriptionSetter {
    public static void SetDescription(PritaTia.Helpers.NetworkAdapterInfo info, string value) {
        info.Description = value;
    }
}

internal static class ProcessInfoNameGetter {
    public static string GetProcessName(PritaTia.Helpers.ProcessInfo process) {
        return process.Name;
    }
}

/// <summary>
/// An empty search value makes IndexOf return 0.
/// </summary>
internal static class StringIndexOfComparisonFinder {
    public static int IndexOfWithComparison(string text, string value, StringComparison comparison) {
        return text.IndexOf(value, comparison);
    }
}

internal static class ProcessInfoIsServiceGetter {
    public static bool GetIsService(PritaTia.Helpers.ProcessInfo process) {
        return process.IsService;
    }
}

internal static class ProcessInfoSessionIdGetter {
    public static int GetSessionId(PritaTia.Helpers.ProcessInfo process) {
        return process.SessionId;
    }
}

internal static class SolidColorBrushColorGetter {
    public static System.Windows.Media.Color GetColor(System.Windows.Media.SolidColorBrush brush) {
        return brush.Color;
    }
}

/// <summary>
/// Packs the first two chars into one int and XORs it with a fixed constant. Chars are 16 bits
/// wide, so text[0] fills the upper half and text[1] the lower half without overlap. Characters
/// after the second are ignored, so "AB" and "ABC" give the same key. Null or one-char strings give
/// 0 with no XOR applied.
/// </summary>
internal class TextHashKey {
    private int value;
    public TextHashKey(int value) {
        this.value = value;
    }
    public static implicit operator TextHashKey(string text) {
        int result;
        if (text != null && text.Length >= 2) {
            result = (text[0] << 16 | text[1]) ^ 913021923;
        } else {
            result = 0;
        }
        return new TextHashKey(result);
    }
    public static implicit operator int(TextHashKey key) {
        return key.value;
    }
}

/// <summary>
/// int.Parse throws on null, non-numeric or out-of-range text. The stored value is already XORed,
/// and the int conversion returns it as stored.
/// </summary>
internal class ParsedIntKey {
    private int value;
    public ParsedIntKey(int value) {
        this.value = value;
    }
    public static implicit operator ParsedIntKey(string text) {
        return new ParsedIntKey(int.Parse(text) ^ 1789725928);
    }
    public static implicit operator int(ParsedIntKey key) {
        return key.value;
    }
}

/// <summary>
/// Converting from int XORs with the constant, and converting back XORs again, which cancels out: 5
/// becomes 5^k and then 5. The constructor stores its argument unchanged, so new XoredIntKey(n)
/// converts back to n^k.
/// </summary>
internal class XoredIntKey {
    private int value;
    public XoredIntKey(int value) {
        this.value = value;
    }
    public static implicit operator XoredIntKey(int number) {
        return new XoredIntKey(number ^ 1452744279);
    }
    public static implicit operator int(XoredIntKey key) {
        return key.value ^ 1452744279;
    }
}

/// <summary>
/// Same packing as TextHashKey without the XOR: "AB" gives 65&lt;&lt;16 | 66 = 4259840 + 66 =
/// 4259906. Null or shorter strings give 0.
/// </summary>
internal class PlainTextHash {
    private int value;
    public PlainTextHash(int value) {
        this.value = value;
    }
    public static implicit operator PlainTextHash(string text) {
        int result;
        if (text != null && text.Length >= 2) {
            result = text[0] << 16 | text[1];
        } else {
            result = 0;
        }
        return new PlainTextHash(result);
    }
    public static implicit operator int(PlainTextHash hash) {
        return hash.value;
    }
}
