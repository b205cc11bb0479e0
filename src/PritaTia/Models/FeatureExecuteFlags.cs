using System;

namespace PritaTia.Models;

[Flags]
public enum FeatureExecuteFlags
{
    None = 0,
    EgrExecuted = 1,
    CatExecuted = 2,
    EvapExecuted = 4,
    DpfExecuted = 8,
    ScrExecuted = 16,
    SapExecuted = 32,
    FlapsExecuted = 64,
    SplExecuted = 128,
    ImmoExecuted = 256,
    HpPlusExecuted = 512,
    NoxExecuted = 1024,
    TvaExecuted = 2048,
    OpfExecuted = 4096,
    ReadinessExecuted = 8192,
    StartStopExecuted = 16384,
    SendReportExecuted = 32768,
    RestoreStockExecuted = 65536
}
