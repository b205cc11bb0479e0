/*
 * Tests the model rules of ProcessingResult. ClearFlags empties the per-file state and keeps the
 * user and the update offer, while ClearUpdateData drops the offer and keeps the file. The three
 * feature flag enums must put each feature on the same bit. LoadedResult sets every field to a
 * non-default value, so each assertion can see whether a field was reset.
 */
using PritaTia.Models;

namespace PritaTia.Tests;

/// <summary>Rules of ProcessingResult and the feature flag enums that the file jobs rest on.</summary>
public class ModelProcessingResultTests
{
    private static ProcessingResult LoadedResult() => new()
    {
        UserId = "7",
        UpdateAvailable = true,
        UpdateVersion = "2.0",
        UpdateFile = [1, 2, 3],
        UpdateFileName = "setup.exe",
        UpdateFileHash = "ab",
        UpdateReleaseNotes = "notes",
        UpdateIsMandatory = true,
        FileName = "ecu.bin",
        MethodName = "16LS04",
        OriFile = [1],
        ModFile = [2],
        ErrorMessage = "err",
        Messages = ["m"],
        LstDtcs = ["P0401"],
        LstDtcsSelected = [true],
        Version = 3,
        Features = FeatureFlags.EgrOff | FeatureFlags.DpfOff,
        FeaturesFound = FeatureFoundFlags.EgrFound,
        FeaturesExecuted = FeatureExecuteFlags.EgrExecuted,
        DtcOnlyExecuted = FeatureExecuteFlags.DpfExecuted,
        PatchNotFound = FeatureExecuteFlags.DpfExecuted,
        ProcFlags = ProcessingFlags.Analysed | ProcessingFlags.SaveFileReady,
    };

    [Fact]
    public void ClearFlags_ResetsTheFileStateButKeepsUserAndUpdateOffer()
    {
        var result = LoadedResult();

        result.ClearFlags();

        Assert.Equal("", result.FileName);
        Assert.Equal("", result.MethodName);
        Assert.Equal("", result.ErrorMessage);
        // After ClearFlags the arrays and lists are empty, not null, whereas ClearUpdateData
        // leaves the update fields null; code that reads either must allow for that difference.
        Assert.Empty(result.OriFile);
        Assert.Empty(result.ModFile);
        Assert.Empty(result.Messages);
        Assert.Empty(result.LstDtcs);
        Assert.Empty(result.LstDtcsSelected);
        Assert.Equal(0, result.Version);
        Assert.Equal(FeatureFlags.None, result.Features);
        Assert.Equal(FeatureFoundFlags.None, result.FeaturesFound);
        Assert.Equal(FeatureExecuteFlags.None, result.FeaturesExecuted);
        Assert.Equal(FeatureExecuteFlags.None, result.DtcOnlyExecuted);
        Assert.Equal(FeatureExecuteFlags.None, result.PatchNotFound);
        Assert.Equal(ProcessingFlags.None, result.ProcFlags);
        // The user id and the update offer are left exactly as LoadedResult set them.
        Assert.Equal("7", result.UserId);
        Assert.True(result.UpdateAvailable);
        Assert.Equal("setup.exe", result.UpdateFileName);
    }

    [Fact]
    public void ClearUpdateData_DropsTheUpdateOfferButKeepsTheFile()
    {
        var result = LoadedResult();

        result.ClearUpdateData();

        Assert.False(result.UpdateAvailable);
        Assert.Null(result.UpdateFile);
        Assert.Null(result.UpdateVersion);
        Assert.Null(result.UpdateFileName);
        Assert.Null(result.UpdateFileHash);
        Assert.Null(result.UpdateReleaseNotes);
        Assert.False(result.UpdateIsMandatory);
        Assert.Equal("ecu.bin", result.FileName);
        Assert.Equal(ProcessingFlags.Analysed | ProcessingFlags.SaveFileReady, result.ProcFlags);
    }

    [Fact]
    public void FeatureBits_LineUpAcrossRequestedFoundAndExecuted()
    {
        // The feature lists cast raw bits ((FeatureFlags)65536 ...) and RunFeatureAsync tests a
        // FeatureExecuteFlags bit against PatchNotFound: each feature must sit on one bit in all three.
        foreach (FeatureFlags requested in Enum.GetValues<FeatureFlags>().Where(f => f != FeatureFlags.None))
        {
            // Strips a trailing Off to get the stem: for EgrOff the stem is Egr, so EgrFound and
            // EgrExecuted must have the same integer value. A name without Off, such as
            // RestoreStock, is used whole. Enum.Parse throws if the matching Found or Executed
            // member is missing.
            var stem = requested.ToString().EndsWith("Off") ? requested.ToString()[..^3] : requested.ToString();
            Assert.Equal((int)requested, (int)Enum.Parse<FeatureFoundFlags>(stem + "Found"));
            Assert.Equal((int)requested, (int)Enum.Parse<FeatureExecuteFlags>(stem + "Executed"));
        }
        Assert.Equal(FeatureFlags.RestoreStock, (FeatureFlags)65536);
        // A worked case of the not-found mask: EgrOff|DpfOff was requested and only EgrFound was
        // set, which leaves the DPF bit; it must read back as DpfOff because the bits line up.
        var notFound = (int)(FeatureFlags.EgrOff | FeatureFlags.DpfOff) & ~(int)FeatureFoundFlags.EgrFound;
        Assert.Equal(FeatureFlags.DpfOff, (FeatureFlags)notFound);
    }
}
