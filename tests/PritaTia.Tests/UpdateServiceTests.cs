/*
 * Tests two parts of updating: the SHA-256 check on UpdateService, and how an offered update is
 * handed over during sign-in. The sign-in test puts an UpdateOffer on the shared server data and
 * signs in with a service built around a recorder. It then checks the version and mandatory flag
 * the recorder received, and that the received hash passes VerifyUpdateFile.
 */
using System.Text;
using PritaTia.Models;
using PritaTia.Services;
using StandInServer;

namespace PritaTia.Tests;

[Collection("Server")]
public class UpdateServiceTests
{
    private readonly ServerFixture server;

    public UpdateServiceTests(ServerFixture server)
    {
        this.server = server;
    }

    /// <summary>
    /// Keeps the result passed to ProcessUpdateAsync and answers false, so the test can inspect the
    /// offer without applying it.
    /// </summary>
    private sealed class RecordingUpdateService : IUpdateService
    {
        public ProcessingResult? Offered;

        public Task<bool> ProcessUpdateAsync(ProcessingResult processingResult)
        {
            Offered = processingResult;
            return Task.FromResult(false);
        }

        public bool VerifyUpdateFile(byte[] fileData, string expectedHash) => false;
    }

    [Fact]
    public void VerifyUpdateFile_AcceptsTheSha256HexAndRejectsAChangedFile()
    {
        var file = Encoding.ASCII.GetBytes("PritaTia update");
        var hash = Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(file)).ToLowerInvariant();
        var service = new UpdateService(null!);

        Assert.True(service.VerifyUpdateFile(file, hash));
        // Flipping the lowest bit of the first byte changes the digest, so the same hash must now
        // be rejected.
        file[0] ^= 1;
        Assert.False(service.VerifyUpdateFile(file, hash));
    }

    [Fact]
    public async Task SignIn_HandsTheOfferedUpdateToTheUpdateService_WithAHashThatVerifies()
    {
        var recorder = new RecordingUpdateService();
        server.Data.Update = new UpdateOffer { Version = "99.0.0.0", FileName = "PritaTia.exe", File = Encoding.ASCII.GetBytes("new build"), Mandatory = true };
        try
        {
            var auth = AuthenticationServiceTests.NewService(recorder);
            var (success, error) = await auth.AuthenticateAsync("demo", "demo123");
            Assert.True(success, error);
        }
        finally
        {
            // Cleared in finally so that later tests on the shared server are not given the offer.
            server.Data.Update = null;
        }

        var offered = recorder.Offered;
        Assert.NotNull(offered);
        Assert.True(offered!.UpdateIsMandatory);
        Assert.Equal("99.0.0.0", offered.UpdateVersion);
        Assert.True(new UpdateService(null!).VerifyUpdateFile(offered.UpdateFile!, offered.UpdateFileHash!));
    }
}
