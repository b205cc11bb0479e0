/*
 * Covers AuthenticationService over a real ApiService against the test server. It checks what
 * sign-in keeps, a refused password, freeing the registered PC, turning off the secondary device,
 * DTC removal at save time, method heartbeats and StopChecks. Through the fixture's ServerData the
 * tests look at the server side of each change. NewService and SignInAsync are internal so that
 * NotificationPollerTests can reuse them.
 */
using System.Text;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.Tests;

/// <summary>The signed-in session as AuthenticationService keeps it, against the stand-in server.</summary>
[Collection("Server")]
public class AuthenticationServiceTests
{
    private readonly ServerFixture server;

    public AuthenticationServiceTests(ServerFixture server)
    {
        this.server = server;
    }

    /// <summary>
    /// Builds the service over a fresh ApiService; a caller may pass its own IUpdateService in
    /// place of the default one.
    /// </summary>
    internal static AuthenticationService NewService(IUpdateService? updateService = null) =>
        new AuthenticationService(new ApiService(), updateService ?? new UpdateService(null!), null!);

    internal static async Task<AuthenticationService> SignInAsync(string login, string password)
    {
        var auth = NewService();
        var (success, error) = await auth.AuthenticateAsync(login, password);
        Assert.True(success, error);
        return auth;
    }

    [Fact]
    public async Task SignIn_KeepsUserTokenAndDevice_ForTheSessionsCalls()
    {
        var auth = NewService();

        // Signs in through the IAuthenticationService interface rather than the class.
        var (success, error) = await ((IAuthenticationService)auth).LoginAsync("demo", "demo123");

        Assert.True(success, error);
        Assert.Equal("demo", auth.CurrentUser!.Login);
        Assert.Equal("Demo Reseller", auth.ResellerName);
        Assert.Equal("#607D8B", auth.CurrentUser.ColorStyle);
        Assert.False(string.IsNullOrEmpty(auth.AccessToken));
        // On the server, HasPrimary is true only while the record has a WindowsSerial, so this
        // shows that sign-in registered this PC's hardware.
        Assert.Equal(DeviceType.Primary, auth.CurrentDeviceType);
        Assert.True(server.Data.FindUser("demo")!.HasPrimary);
        Assert.True(auth.CanPollNotifications);
        var modules = await auth.GetModulesAsync();
        Assert.True(modules.Success, modules.ErrorMessage);
        Assert.NotEmpty(modules.Modules);
    }

    [Fact]
    public async Task SignIn_WrongPassword_GivesTheServersErrorAndNoSession()
    {
        var auth = NewService();

        var (success, error) = await auth.AuthenticateAsync("demo", "wrong");

        Assert.False(success);
        // The server's own message reaches the caller unchanged; no token is kept, so polling
        // stays off.
        Assert.Equal("Invalid login or password.", error);
        Assert.Null(auth.AccessToken);
        Assert.False(auth.CanPollNotifications);
    }

    [Fact]
    public async Task UnregisterHardware_FreesThisPcOfTheSignedInUser()
    {
        var auth = await SignInAsync("demo", "demo123");

        var (success, error) = await auth.UnregisterHardwareAsync();

        Assert.True(success, error);
        // HasPrimary reads WindowsSerial on the server's record, so this checks that the server
        // cleared that serial.
        Assert.False(server.Data.FindUser("demo")!.HasPrimary);
    }

    [Fact]
    public async Task DeactivateSecondaryDevice_UpdatesTheSessionsDevice()
    {
        // The dual account signs in as its secondary device. After deactivation, the device type
        // the call returns must be the one the service now reports.
        var auth = await SignInAsync("dual", "dual123");
        Assert.Equal(DeviceType.Secondary, auth.CurrentDeviceType);

        var (success, deviceType, error) = await auth.DeactivateSecondaryDeviceAsync();

        Assert.True(success, error);
        Assert.NotEqual(DeviceType.Secondary, auth.CurrentDeviceType);
        Assert.Equal(deviceType, auth.CurrentDeviceType);
        Assert.False(auth.CurrentUser!.IsSecondaryDeviceActive);
        Assert.False(server.Data.FindUser("dual")!.IsSecondaryDeviceActive);
    }

    [Fact]
    public async Task SaveFile_RemovesTheDtcsSelectedInTheGrid()
    {
        var auth = await SignInAsync("demo", "demo123");
        // Upload, then processing with EGR only; the DTC selection is made only at save time.
        Assert.True((await auth.ResetSessionAsync()).Success);
        var upload = await auth.UploadFirmwareAsync(new ProcessingResult
            { FileName = "ecu.bin", MethodName = "EDC17C46_V1", OriFile = Encoding.ASCII.GetBytes("EGR P0401 P2002") });
        upload.ProcessingResult.FeaturesExecuted = FeatureExecuteFlags.EgrExecuted;
        var processed = (await auth.ProcessFirmwareAsync(upload.ProcessingResult)).ProcessingResult;

        processed.LstDtcsSelected = new List<bool> { true, false };
        // OriFile is dropped before saving, so the expected output must come without the client
        // sending the original file.
        processed.OriFile = null;
        var saved = await auth.ExecuteSaveFileAsync(processed);

        Assert.True(saved.Success, saved.ErrorMessage);
        // EGR comes from processing and P0401 from the selection at save time; both are dashed out
        // and P2002 stays.
        Assert.Equal("--- ----- P2002", Encoding.ASCII.GetString(saved.ProcessingResult.ModFile));
    }

    [Fact]
    public async Task MethodHeartbeat_IsAcceptedForTheSession()
    {
        var auth = await SignInAsync("demo", "demo123");

        var (success, error) = await auth.SendMethodHeartbeatAsync("EDC17C46_V1");

        Assert.True(success, error);
    }

    [Fact]
    public async Task StopChecks_StopsPollingUntilTheNextSignIn()
    {
        var auth = await SignInAsync("demo", "demo123");

        // StopChecks turns polling off, and a fresh sign-in on the same service turns it back on.
        auth.StopChecks();
        Assert.False(auth.CanPollNotifications);

        var (success, error) = await auth.AuthenticateAsync("demo", "demo123");
        Assert.True(success, error);
        Assert.True(auth.CanPollNotifications);
    }
}
