using System.Threading.Tasks;
using PritaTia.Models;

namespace PritaTia.Services;

public interface IUpdateService
{
    /// <summary>
    /// Processes the complete update workflow
    /// </summary>
    /// <param name="processingResult">The processing result containing update file data</param>
    /// <returns>True if update was successful, false otherwise</returns>
    Task<bool> ProcessUpdateAsync(ProcessingResult processingResult);

    /// <summary>
    /// Verifies the integrity of the update file using hash comparison
    /// </summary>
    /// <param name="fileData">The file data to verify</param>
    /// <param name="expectedHash">The expected hash value</param>
    /// <returns>True if hash matches, false otherwise</returns>
    bool VerifyUpdateFile(byte[] fileData, string expectedHash);
}

/// <summary>
/// Message types for dialog display
/// </summary>
public enum MessageType
{
    Information,
    Error,
    Warning,
    Success
}

public enum DeviceType
{
    Unknown = 0,
    Primary = 1,
    Secondary = 2
}
