using System.IO.Compression;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using PritaTia.Models;

namespace PritaTia.Services
{
    /// <summary>
    /// ProcessUpdateAsync returns a bool for whether the update was processed, and expectedHash is
    /// a string to compare against fileData.
    /// </summary>
    public interface IUpdateService
    {
        Task<bool> ProcessUpdateAsync(ProcessingResult processingResult);
        bool VerifyUpdateFile(byte[] fileData, string expectedHash);
    }
}
