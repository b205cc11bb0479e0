/*
 * Checks how ApiService reports failures: a sign-in to a port where nothing listens, two replies
 * from a minimal ASP.NET Core app that answers /api/message with something the client does not
 * expect, and the certificate validator reached by reflection. Each network test points a fresh
 * client at its own URL through ApiAt, and each small app is disposed when its test ends.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PritaTia.Services;

namespace PritaTia.Tests;

/// <summary>ApiService when the server is down or answers what the client does not expect.</summary>
[Collection("Server")]
public class ApiConnectionTests
{
    /// <summary>
    /// The URL must end in a slash, as every caller's does, so a relative request path is appended
    /// to it; the first test's error text expects exactly {url}api/message.
    /// </summary>
    private static ApiService ApiAt(string url)
    {
        var api = new ApiService();
        api.Client.BaseAddress = new Uri(url);
        return api;
    }

    [Fact]
    public async Task ServerDown_GivesTheConnectionTextAndCallsServerUnavailableHandler()
    {
        // No server is started on this port, so the request cannot connect.
        var url = $"http://127.0.0.1:{ServerFixture.FreePort()}/";
        var api = ApiAt(url);
        var handlerCalled = new TaskCompletionSource<bool>();
        // The handler gets a probe delegate; it records what awaiting the probe gives, which must
        // be false because nothing listens, and then returns false itself.
        api.ServerUnavailableHandler = async probe =>
        {
            handlerCalled.TrySetResult(await probe());
            return false;
        };

        var result = await api.AuthenticateAsync("demo", "demo123");

        Assert.False(result.Success);
        Assert.StartsWith($"The server at {url}api/message cannot be reached", result.ErrorMessage);
        // The handler may run after AuthenticateAsync has returned, so the test waits up to ten
        // seconds for it; Assert.Same fails if the delay finishes first.
        var completed = await Task.WhenAny(handlerCalled.Task, Task.Delay(TimeSpan.FromSeconds(10)));
        Assert.Same(handlerCalled.Task, completed);
        Assert.False(handlerCalled.Task.Result);
    }

    /// <summary>
    /// Starts an app on a free loopback port whose only route answers POST /api/message with the
    /// given delegate. The caller owns the returned app and disposes it. The returned URL gets a
    /// trailing slash so it can go straight to ApiAt.
    /// </summary>
    private static async Task<(WebApplication App, string Url)> StartAsync(Func<HttpContext, Task> answer)
    {
        var url = $"http://127.0.0.1:{ServerFixture.FreePort()}";
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls(url);
        var app = builder.Build();
        app.MapPost("/api/message", answer);
        await app.StartAsync();
        return (app, url + "/");
    }

    [Fact]
    public async Task UnknownReplyType_GivesUnknownErrorType()
    {
        // The body is a well-formed envelope whose Type the client does not know, so the failure
        // comes from the type check and not from parsing.
        var (app, url) = await StartAsync(context =>
            context.Response.WriteAsync("{\"Type\":\"SomethingElse\",\"Login\":\"demo\",\"Content\":{}}"));
        await using var _ = app;

        var result = await ApiAt(url).AuthenticateAsync("demo", "demo123");

        Assert.False(result.Success);
        Assert.Equal(MessageErrorDescriptions.UnknownErrorType, result.ErrorMessage);
    }

    [Fact]
    public async Task HttpErrorWithoutEnvelope_GivesTheBodysError()
    {
        // A status 500 whose JSON body has only an error field and no envelope; the test expects
        // that field's text as the error message.
        var (app, url) = await StartAsync(context =>
        {
            context.Response.StatusCode = 500;
            return context.Response.WriteAsync("{\"error\":\"database offline\"}");
        });
        await using var _ = app;

        var result = await ApiAt(url).AuthenticateAsync("demo", "demo123");

        Assert.False(result.Success);
        Assert.Equal("database offline", result.ErrorMessage);
    }

    [Fact]
    public void FailingCertificate_OfAnAllowedHost_NeedsThePinnedKey()
    {
        // The validator ApiService's handler calls; the host is the first one the validator allows.
        var validate = typeof(ApiService).Assembly.GetType("CertificateValidator")!.GetMethod("ValidateServerCertificate")!;
        // A freshly generated key and a self-signed certificate valid for one day. With no policy
        // errors the test expects acceptance; with chain errors it expects rejection, because this
        // new key cannot match a pinned one.
        using var key = RSA.Create(2048);
        using var selfSigned = new CertificateRequest("CN=<allowed-host-1>", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));

        Assert.True((bool)validate.Invoke(null, ["<allowed-host-1>", selfSigned, SslPolicyErrors.None])!);
        Assert.False((bool)validate.Invoke(null, ["<allowed-host-1>", selfSigned, SslPolicyErrors.RemoteCertificateChainErrors])!);
    }
}
