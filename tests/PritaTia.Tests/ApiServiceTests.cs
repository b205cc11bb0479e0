/*
 * Runs ApiService end to end against the test server with the demo account. It covers the module
 * catalogue, the upload, process and save sequence on a small ASCII file, and a notification poll.
 * SignInAsync fails the test with the server's error text; otherwise it returns the access token
 * that the later calls need.
 */
using System.Text;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.Tests;

/// <summary>The client's ApiService against the running stand-in server.</summary>
[Collection("Server")]
public class ApiServiceTests
{
    private static async Task<string> SignInAsync(ApiService api, string login, string password)
    {
        var result = await api.AuthenticateAsync(login, password);
        Assert.True(result.Success, result.ErrorMessage);
        return result.AccessToken;
    }

    [Fact]
    public async Task GetModules_ReturnsTheCatalogueAndUpdateInfo()
    {
        var api = new ApiService();
        var token = await SignInAsync(api, "demo", "demo123");

        var (success, modules, updateInfo, error) = await api.GetModulesAsync(token, "demo");

        Assert.True(success, error);
        // The counts and the first entry depend on the catalogue the server reads from
        // modules.json, so editing that data changes what this test expects.
        Assert.Equal(7, modules.Count);
        Assert.Contains(modules, m => m.Brand == "Delphi" && m.ECU == "DCM6.2" && m.MethodName == "DCM62_V3");
        Assert.Equal(7, updateInfo.Modules.Count);
        Assert.Equal("DCM6.2", updateInfo.Modules[0].ECU);
    }

    [Fact]
    public async Task UploadProcessAndSave_RunTheRequestedFeatureOnTheFile()
    {
        var api = new ApiService();
        var token = await SignInAsync(api, "demo", "demo123");
        // The session is reset first so that a file left on it by an earlier test cannot affect
        // this upload.
        Assert.True((await api.ResetSessionAsync(token, "demo")).Success);
        // The file is readable text, so each step shows up as changed characters: EGR and DPF
        // markers, two DTC codes and their byte fields.
        var file = Encoding.ASCII.GetBytes("HDR EGR 00 DPF 00 P0401 00 P2002 END");

        var upload = await api.UploadFirmwareAsync(token, "demo",
            new ProcessingResult { FileName = "ecu.bin", MethodName = "EDC17C46_V1", OriFile = file });
        Assert.True(upload.IsSuccessful, upload.ErrorMessage);
        var analysed = upload.ProcessingResult;
        Assert.True(analysed.FeaturesFound.HasFlag(FeatureFoundFlags.EgrFound | FeatureFoundFlags.DpfFound));
        Assert.False(analysed.FeaturesFound.HasFlag(FeatureFoundFlags.CatFound));
        Assert.Equal(new[] { "P0401", "P2002" }, analysed.LstDtcs);

        // Only EGR is requested and only the second DTC is selected. In the expected ModFile the
        // EGR marker and P2002 are overwritten with dashes of the same length, while DPF and P0401
        // stay, so the file keeps its size.
        analysed.FeaturesExecuted = FeatureExecuteFlags.EgrExecuted;
        analysed.LstDtcsSelected = new List<bool> { false, true };
        var processed = await api.ProcessFirmwareAsync(token, "demo", analysed);
        Assert.True(processed.IsSuccessful, processed.ErrorMessage);
        Assert.Equal(FeatureExecuteFlags.EgrExecuted, processed.ProcessingResult.FeaturesExecuted);
        Assert.Equal("HDR --- 00 DPF 00 P0401 00 ----- END", Encoding.ASCII.GetString(processed.ProcessingResult.ModFile));
        Assert.True(processed.ProcessingResult.ProcFlags.HasFlag(ProcessingFlags.SaveFileReady));

        // The processed result goes back for saving, and the test expects the saved file to be
        // byte for byte the processed one.
        var saved = await api.ExecuteSaveFileAsync(token, "demo", processed.ProcessingResult);
        Assert.True(saved.IsSuccessful, saved.ErrorMessage);
        Assert.True(saved.ProcessingResult.ProcFlags.HasFlag(ProcessingFlags.SaveFileExecuted));
        Assert.Equal(processed.ProcessingResult.ModFile, saved.ProcessingResult.ModFile);
    }

    [Fact]
    public async Task NotificationPoll_IsNoSessionActivity()
    {
        var api = new ApiService();
        var token = await SignInAsync(api, "demo", "demo123");
        // This is the activity time right after sign-in; a poll with cursor 0 must leave it
        // unchanged.
        var signedIn = api.LastSessionActivityUtc;

        var (ok, _, error) = await api.GetNotificationsAsync(token, 0);

        Assert.True(ok, error);
        Assert.Equal(signedIn, api.LastSessionActivityUtc);
    }
}
