using System;

namespace PritaTia.Models;

[Flags]
public enum ProcessingFlags
{
    None = 0,
    Analysed = 1,
    AnalyseFileExecuted = 2,
    SaveFileReady = 4,
    SaveFile = 8,
    SaveFileExecuted = 16
}
