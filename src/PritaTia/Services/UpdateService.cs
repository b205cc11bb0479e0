/*
 * Installs an update the server offers with the sign-in result: the file's SHA-256 must match the
 * offered hash, the user is asked (a mandatory update is only announced), then the file is written
 * into the application folder, started, and this instance shuts down. A file with the running
 * program's name is moved aside to "<name>.old" first, since a running program cannot be
 * overwritten. A mandatory update that cannot be installed ends the application.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using PritaTia.Models;

namespace PritaTia.Services;

public class UpdateService : IUpdateService
{
    private readonly IDialogService _dialogService;

    public UpdateService(IDialogService dialogService)
    {
        _dialogService = dialogService;
    }

    public async Task<bool> ProcessUpdateAsync(ProcessingResult processingResult)
    {
        if (!processingResult.UpdateAvailable || processingResult.UpdateFile is not { Length: > 0 } updateFile)
            return false;

        var mandatory = processingResult.UpdateIsMandatory;
        if (!VerifyUpdateFile(updateFile, processingResult.UpdateFileHash ?? string.Empty))
        {
            await _dialogService.ShowMessageAsync("Update",
                "The update file is damaged (its hash does not match) and was not installed.", MessageType.Error);
            if (mandatory) App.ShutdownApplication();
            return false;
        }

        var text = $"Version {processingResult.UpdateVersion} is available.\n\n{processingResult.UpdateReleaseNotes}";
        if (mandatory)
        {
            await _dialogService.ShowMessageAsync("Update required",
                text + "\n\nThis update is required. The application restarts once it is installed.", MessageType.Information);
        }
        else if (!await _dialogService.ShowConfirmationAsync("Update available",
                     text + "\n\nInstall it now? The application restarts."))
        {
            return false;
        }

        try
        {
            var fileName = Path.GetFileName(processingResult.UpdateFileName ?? string.Empty);
            if (string.IsNullOrEmpty(fileName))
                fileName = Path.GetFileName(Environment.ProcessPath ?? "PritaTia.exe");

            var targetPath = Path.Combine(AppContext.BaseDirectory, fileName);
            if (File.Exists(targetPath))
            {
                var asidePath = targetPath + ".old";
                File.Delete(asidePath);
                File.Move(targetPath, asidePath);
            }

            await File.WriteAllBytesAsync(targetPath, updateFile);
            SetupResourceGuard.ReleaseInstanceLock();
            Process.Start(new ProcessStartInfo(targetPath) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            await _dialogService.ShowMessageAsync("Update", "The update could not be installed: " + ex.Message, MessageType.Error);
            if (mandatory) App.ShutdownApplication();
            return false;
        }

        App.ShutdownApplication();
        return true;
    }

    /// <summary>
    /// True when the SHA-256 of fileData, as hex, equals expectedHash (case ignored).
    /// </summary>
    public bool VerifyUpdateFile(byte[] fileData, string expectedHash)
    {
        using var sha256 = SHA256.Create();
        var actualHash = Convert.ToHexString(HashComputer.ComputeHashBytes(sha256, fileData));
        return string.Equals(actualHash, expectedHash?.Trim(), StringComparison.OrdinalIgnoreCase);
    }
}
