using System;

namespace PritaTia.Models;

[Flags]
public enum FeatureFoundFlags
{
    None = 0,
    EgrFound = 1,
    CatFound = 2,
    EvapFound = 4,
    DpfFound = 8,
    ScrFound = 16,
    SapFound = 32,
    FlapsFound = 64,
    SplFound = 128,
    ImmoFound = 256,
    HpPlusFound = 512,
    NoxFound = 1024,
    TvaFound = 2048,
    OpfFound = 4096,
    ReadinessFound = 8192,
    StartStopFound = 16384,
    SendReportFound = 32768,
    RestoreStockFound = 65536
}
