using System;

namespace PritaTia.Models
{

    /// <summary>
    /// Bits 0 to 16 line up across all three feature enums: DpfOff, DpfFound and DpfExecuted are
    /// all 8. Renumbering or inserting a member in only one enum breaks this match.
    /// </summary>
    [Flags]
    public enum FeatureFlags
    {
        None            = 0,
        EgrOff          = 1 << 0,
        CatOff          = 1 << 1,
        EvapOff         = 1 << 2,
        DpfOff          = 1 << 3,
        ScrOff          = 1 << 4,
        SapOff          = 1 << 5,
        FlapsOff        = 1 << 6,
        SplOff          = 1 << 7,
        ImmoOff         = 1 << 8,
        HpPlus          = 1 << 9,
        NoxOff          = 1 << 10,
        TvaOff          = 1 << 11,
        OpfOff          = 1 << 12,
        ReadinessOff    = 1 << 13,
        StartStopOff    = 1 << 14,
        SendReport      = 1 << 15,
        RestoreStock    = 1 << 16
    }

    /// <summary>
    /// Because the bits match FeatureFlags, requested features that were not found are
    /// (int)requested &amp; ~(int)found. With EgrOff|DpfOff = 9 and EgrFound = 1, the result is 8,
    /// which is DpfOff.
    /// </summary>
    [Flags]
    public enum FeatureFoundFlags
    {
        None                = 0,
        EgrFound            = 1 << 0,
        CatFound            = 1 << 1,
        EvapFound           = 1 << 2,
        DpfFound            = 1 << 3,
        ScrFound            = 1 << 4,
        SapFound            = 1 << 5,
        FlapsFound          = 1 << 6,
        SplFound            = 1 << 7,
        ImmoFound           = 1 << 8,
        HpPlusFound         = 1 << 9,
        NoxFound            = 1 << 10,
        TvaFound            = 1 << 11,
        OpfFound            = 1 << 12,
        ReadinessFound      = 1 << 13,
        StartStopFound      = 1 << 14,
        SendReportFound     = 1 << 15,
        RestoreStockFound   = 1 << 16
    }

    /// <summary>
    /// The highest bit is 1 &lt;&lt; 16 = 65536. All seventeen bits set give 131071, which still
    /// fits the default int underlying type.
    /// </summary>
    [Flags]
    public enum FeatureExecuteFlags
    {
        None                = 0,
        EgrExecuted         = 1 << 0,
        CatExecuted         = 1 << 1,
        EvapExecuted        = 1 << 2,
        DpfExecuted         = 1 << 3,
        ScrExecuted         = 1 << 4,
        SapExecuted         = 1 << 5,
        FlapsExecuted       = 1 << 6,
        SplExecuted         = 1 << 7,
        ImmoExecuted        = 1 << 8,
        HpPlusExecuted      = 1 << 9,
        NoxExecuted         = 1 << 10,
        TvaExecuted         = 1 << 11,
        OpfExecuted         = 1 << 12,
        ReadinessExecuted   = 1 << 13,
        StartStopExecuted   = 1 << 14,
        SendReportExecuted  = 1 << 15,
        RestoreStockExecuted = 1 << 16
    }
}
