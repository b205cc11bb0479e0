using System;

namespace PritaTia.Models
{

    /// <summary>
    /// Flagi znalezionych funkcji w pliku.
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
        File                = 1 << 17,
        SpeedLimiter        = 1 << 18,
        LowPowerMode        = 1 << 19,
        ISG                 = 1 << 20,
        ClutchFlatshift     = 1 << 21,
        ExtraConsumption    = 1 << 22,
        EngineCleaning      = 1 << 23,
        EngineHeat          = 1 << 24,
        Tvpi                = 1 << 25,
        Cylinder4Cut        = 1 << 26,
        Llc                 = 1 << 27,
        RevLimit            = 1 << 28,
        FlashFromCeList     = 1 << 29,
        RestoreStockFound   = 1 << 16
    }
}
