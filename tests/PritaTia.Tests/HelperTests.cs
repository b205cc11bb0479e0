/*
 * Checks that the hardware and credential helpers still answer when Windows features are missing:
 * hardware reads fall back to fixed unknown values, and an empty string passes through encryption
 * and decryption unchanged.
 */
using PritaTia.Helpers;

namespace PritaTia.Tests;

/// <summary>The Windows-only helpers the sign-in and remember-me steps call, on a machine without them.</summary>
public class HelperTests
{
    [Fact]
    public void GetHardwareInfo_GivesUnknownValuesInsteadOfThrowing()
    {
        var hw = HardwareInfoHelper.GetHardwareInfo();

        // The fallback values are only checked off Windows; the machine name and build version
        // must hold on every system.
        if (!OperatingSystem.IsWindows())
        {
            Assert.Equal("UNKNOWN-WINDOWS-SERIAL", hw.WindowsSerial);
            Assert.Equal("UNKNOWN", hw.CPUSerial);
            Assert.Equal("UNKNOWN", hw.SSDSerial);
            Assert.Equal("UNKNOWN", hw.MotherboardSerial);
        }
        Assert.Equal(Environment.MachineName, hw.ComputerName);
        Assert.Equal(PritaTia.Constants.AppVersion, hw.BuildVersion);
    }

    [Fact]
    public void EncryptAndDecrypt_PassAnEmptyTextWithoutDpapi()
    {
        Assert.Equal(string.Empty, CredentialsHelper.EncryptString(string.Empty));
        Assert.Equal(string.Empty, CredentialsHelper.DecryptString(string.Empty));
    }
}
