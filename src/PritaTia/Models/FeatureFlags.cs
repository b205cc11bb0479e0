using System;

namespace PritaTia.Models;

[Flags]
public enum FeatureFlags
{
    None = 0,
    EgrOff = 1,
    CatOff = 2,
    EvapOff = 4,
    DpfOff = 8,
    ScrOff = 16,
    SapOff = 32,
    FlapsOff = 64,
    SplOff = 128,
    ImmoOff = 256,
    HpPlus = 512,
    NoxOff = 1024,
    TvaOff = 2048,
    OpfOff = 4096,
    ReadinessOff = 8192,
    StartStopOff = 16384,
    SendReport = 32768,
    RestoreStock = 65536
}
