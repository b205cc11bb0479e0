using System.Threading.Tasks;
using PritaTia.Models;

namespace PritaTia.Services;

/// <summary>
/// ProcessUpdateAsync returns a bool for whether the update was processed, and expectedHash is
/// a string to compare against fileData.
/// </summary>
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
