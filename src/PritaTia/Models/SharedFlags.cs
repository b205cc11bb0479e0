using System;

namespace PritaTia.Models
{
    /// <summary>
    /// Flagi wykonania określające które funkcje zostały faktycznie wykonane podczas operacji.
    /// </summary>
    [Flags]
    public enum FeatureExecuteFlags
    {
        /// <summary>
        /// Bit positions line up with FeatureFlags and FeatureFoundFlags, so the same feature sits
        /// on the same bit in all three enums.
        /// </summary>
        None = 0,
        EgrExecuted = 1 << 0,
        CatExecuted = 1 << 1,
        EvapExecuted = 1 << 2,
        DpfExecuted = 1 << 3,
        ScrExecuted = 1 << 4,
        SapExecuted = 1 << 5,
        FlapsExecuted = 1 << 6,
        SplExecuted = 1 << 7,
        ImmoExecuted = 1 << 8,
        HpPlusExecuted = 1 << 9,
        NoxExecuted = 1 << 10,
        TvaExecuted = 1 << 11,
        OpfExecuted = 1 << 12,
        ReadinessExecuted = 1 << 13,
        SendReportExecuted = 1 << 15,
        RestoreStockExecuted = 1 << 16,
        BackUp = 1 << 17,
        StartStopExecuted = 1 << 14
    }

    /// <summary>
    /// Requested features; a value combines several bits, e.g. EgrOff | DpfOff gives 1 + 8 = 9.
    /// Bits 0 to 16 line up across all three feature enums: DpfOff, DpfFound and DpfExecuted are
    /// all 8. Renumbering or inserting a member in only one enum breaks this match.
    /// The highest bit is 1 &lt;&lt; 16 = 65536. All seventeen bits set give 131071, which still
    /// fits the default int underlying type.
    /// </summary>
    [Flags]
    public enum FeatureFlags
    {
        /// <summary>
        /// Zero means nothing requested, so HasFlag(None) is always true and cannot test for an
        /// empty request.
        /// </summary>
        None = 0,
        EgrOff = 1 << 0,
        CatOff = 1 << 1,
        EvapOff = 1 << 2,
        DpfOff = 1 << 3,
        ScrOff = 1 << 4,
        SapOff = 1 << 5,
        FlapsOff = 1 << 6,
        SplOff = 1 << 7,
        ImmoOff = 1 << 8,
        HpPlus = 1 << 9,
        NoxOff = 1 << 10,
        TvaOff = 1 << 11,
        OpfOff = 1 << 12,
        ReadinessOff = 1 << 13,
        SendReport = 1 << 15,
        RestoreStock = 1 << 16,
        StartStopOff = 1 << 14
    }

    /// <summary>
    /// Flagi przetwarzania pliku.
    /// Each value is its own bit, so several steps can be recorded together; None means no step.
    /// </summary>
    [Flags]
    public enum ProcessingFlags
    {
        /// <summary>
        /// Steps are separate bits, so a file can carry several stages at once, e.g. Analysed |
        /// SaveFileReady = 5.
        /// </summary>
        None = 0,
        Analysed = 1 << 0,
        AnalyseFileExecuted = 1 << 1,
        SaveFileReady = 1 << 2,
        SaveFile = 1 << 3,
        RestartedFile = 1 << 5,
        Warning = 1 << 6,
        SaveFileExecuted = 1 << 4
    }
}
