using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using PritaTia.Services;

namespace PritaTia.Services
{
    /// <summary>What IGitHubUpdateService.CheckForUpdatesAsync found.</summary>
    public class UpdateCheckResult
    {
    }

    /// <summary>Progress of IGitHubUpdateService.DownloadAndInstallAsync.</summary>
    public class DownloadProgressEventArgs : EventArgs
    {
    }
}
