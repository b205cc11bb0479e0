using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using StandInServer;

namespace PritaTia.Tests;

/// <summary>
/// Starts the stand-in server in-process on a free loopback port and points the client's
/// ServerUrl setting at it. Use: [Collection("Server")] on the test class, ServerFixture in its
/// constructor.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    public string Url { get; private set; } = string.Empty;

    public WebApplication App { get; private set; } = null!;

    public ServerData Data => (ServerData)App.Services.GetService(typeof(ServerData))!;

    public static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public async Task InitializeAsync()
    {
        Url = $"http://127.0.0.1:{FreePort()}/";
        App = ServerProgram.Build(new[] { "--urls", Url.TrimEnd('/') });
        await App.StartAsync();
        PritaTia.Properties.Settings.Default.ServerUrl = Url;
    }

    public async Task DisposeAsync()
    {
        await App.StopAsync();
        await App.DisposeAsync();
    }
}

[CollectionDefinition("Server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}
