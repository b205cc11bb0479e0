using System;
using System.Runtime.CompilerServices;

namespace PritaTia.Models
{
    /// <summary>
    /// Each value is its own bit, so several steps can be recorded together; None means no step.
    /// </summary>
    [Flags]
    public enum ProcessingFlags
    {
        None = 0,
        Analysed = 1,
        AnalyseFileExecuted = 2,
        SaveFileReady = 4,
        SaveFile = 8,
        SaveFileExecuted = 16,
    }
}
