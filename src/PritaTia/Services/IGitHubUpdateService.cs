/*
 * Checks for, downloads and installs application updates, using the result types declared
 * alongside it.
 */
using System.Threading.Tasks;
using PritaTia.Services;

namespace PritaTia.Services
{
    public interface IGitHubUpdateService
    {
        Task<UpdateCheckResult> CheckForUpdatesAsync(string currentVersion);
        Task<bool> InstallUpdateAsync(UpdateCheckResult updateInfo);
        Task<bool> DownloadAndInstallAsync(DownloadProgressEventArgs? progress, UpdateCheckResult updateInfo);
    }
}
