/*
 * Holds the outcome of one file-processing run together with a separate group of fields describing
 * an available update. The per-file group covers input and output bytes, the method used,
 * messages, DTC lists, feature bit flags and gear limiter ratios. The two groups are reset
 * independently: ClearFlags wipes the per-file results and leaves any pending update offer, while
 * ClearUpdateData does the reverse. UserId survives both resets. Four single-method interfaces
 * expose the DTC codes, DTC selection states, messages and processing flags, so consumers can
 * depend on just the part they read.
 */
namespace PritaTia.Models
{
    public class ProcessingResult : IDtcCodeSource, IDtcStateSource, IResultMessageSource, IResultFlagsProvider
    {
        /// <summary>
        /// Not touched by either reset method, so it stays with the object across runs.
        /// </summary>
        public string UserId { get; set; } = string.Empty;

        public bool UpdateAvailable { get; set; } = false;
        public string? UpdateVersion { get; set; } = null;
        /// <summary>
        /// Raw update payload; cleared with the other update fields by ClearUpdateData.
        /// </summary>
        public byte[]? UpdateFile { get; set; } = null;
        public string? UpdateFileName { get; set; } = null;
        public string? UpdateFileHash { get; set; } = null;
        public string? UpdateReleaseNotes { get; set; } = null;
        public bool UpdateIsMandatory { get; set; } = false;

        public string FileName { get; set; } = string.Empty;
        public string MethodName { get; set; } = string.Empty;
        public byte[] OriFile { get; set; } = [];
        public byte[] ModFile { get; set; } = [];
        public string ErrorMessage { get; set; } = string.Empty;
        public List<string> Messages { get; set; } = [];
        /// <summary>
        /// Cleared together with LstDtcsSelected in ClearFlags.
        /// </summary>
        public List<string> LstDtcs { get; set; } = [];
        public List<bool> LstDtcsSelected { get; set; } = [];

        // Flags

        public int Version { get; set; } = 0;
        public FeatureFlags Features { get; set; } = FeatureFlags.None;
        public FeatureFoundFlags FeaturesFound { get; set; } = FeatureFoundFlags.None;
        public FeatureExecuteFlags FeaturesExecuted { get; set; } = FeatureExecuteFlags.None;
        public FeatureExecuteFlags DtcOnlyExecuted { get; set; } = FeatureExecuteFlags.None;
        public FeatureExecuteFlags PatchNotFound { get; set; } = FeatureExecuteFlags.None;
        public bool GearLimiter { get; set; } = false;
        public GearLimiterData GearLimiterData { get; set; } = new();
        public int TvpiValue { get; set; } = 0;
        public ProcessingFlags ProcFlags { get; set; } = ProcessingFlags.None; // Extra processing flags.

        /// <summary>
        /// Resets only the update group, leaving every per-file field as it was.
        /// </summary>
        public void ClearUpdateData()
        {
            UpdateFile = null;
            UpdateAvailable = false;
            UpdateVersion = null;
            UpdateFileName = null;
            UpdateFileHash = null;
            UpdateReleaseNotes = null;
            UpdateIsMandatory = false;
        }

        /// <summary>
        /// Lists are emptied in place with Clear, so any reference obtained through the interfaces
        /// sees them empty. OriFile, ModFile and GearLimiterData are replaced with new instances
        /// instead, so references taken earlier keep the previous contents.
        /// </summary>
        public void ClearFlags()
        {
            FileName = string.Empty;
            MethodName = string.Empty;
            ErrorMessage = string.Empty;
            Messages.Clear();
            LstDtcs.Clear();
            LstDtcsSelected.Clear();

            OriFile = [];
            ModFile = [];

            Version = 0;
            Features = FeatureFlags.None;
            FeaturesFound = FeatureFoundFlags.None;
            FeaturesExecuted = FeatureExecuteFlags.None;
            DtcOnlyExecuted = FeatureExecuteFlags.None;
            PatchNotFound = FeatureExecuteFlags.None;
            GearLimiter = false;
            GearLimiterData = new();
            TvpiValue = 0;
            ProcFlags = ProcessingFlags.None;
        }

        /// <summary>
        /// The module and file of this result, for a support ticket's context.
        /// </summary>
        public string GetContextSummary()
        {
            // For MethodName "M" and FileName "a.bin" this yields two lines, "Method: M" and
            // "File: a.bin", joined by the platform newline.
            return $"Method: {MethodName}{Environment.NewLine}File: {FileName}";
        }

        /// <summary>
        /// These explicit implementations return the stored lists themselves, so changes a caller
        /// makes through them show up on this object.
        /// </summary>
        List<string> IDtcCodeSource.GetDtcCodes() => LstDtcs;
        List<bool> IDtcStateSource.GetDtcStates() => LstDtcsSelected;
        List<string> IResultMessageSource.GetMessages() => Messages;
        ProcessingFlags IResultFlagsProvider.GetFlags() => ProcFlags;
    }

    /// <summary>
    /// Ratio bounds carried with a result; ClearFlags replaces the instance, which returns both
    /// values to 0.
    /// </summary>
    public class GearLimiterData
    {
        public double MinRatio { get; set; }
        public double MaxRatio { get; set; }
    }

    public interface IDtcCodeSource
    {
        List<string> GetDtcCodes();
    }

    public interface IDtcStateSource
    {
        List<bool> GetDtcStates();
    }

    public interface IResultMessageSource
    {
        List<string> GetMessages();
    }

    public interface IResultFlagsProvider
    {
        ProcessingFlags GetFlags();
    }
}
