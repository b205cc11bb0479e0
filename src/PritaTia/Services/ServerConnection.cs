using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace PritaTia.Services;

/// <summary>
/// Turns a failed call into the text the user sees and, when the server cannot be reached, hands
/// a reachability probe to ApiService.ServerUnavailableHandler (one at a time).
/// </summary>
public class ServerConnection
{
    private readonly ApiService owner;
    private int handlerRunning;

    public ServerConnection(ApiService owner)
    {
        this.owner = owner;
    }

    public string Describe(Exception ex, string url)
    {
        var target = owner.Client.BaseAddress is { } baseAddress && !string.IsNullOrEmpty(url)
            ? new Uri(baseAddress, url).ToString()
            : owner.Client.BaseAddress?.ToString() ?? url;

        if (!IsConnectionFailure(ex))
            return $"The request to {target} failed: {ex.Message}";

        _ = NotifyUnavailableAsync();
        return ex is TaskCanceledException
            ? $"The server at {target} did not answer in time."
            : $"The server at {target} cannot be reached: {ex.Message}";
    }

    private static bool IsConnectionFailure(Exception ex) =>
        ex is HttpRequestException or TaskCanceledException or SocketException;

    private async Task NotifyUnavailableAsync()
    {
        var handler = owner.ServerUnavailableHandler;
        if (handler == null || Interlocked.Exchange(ref handlerRunning, 1) == 1)
            return;

        try
        {
            await handler(IsServerReachableAsync);
        }
        catch
        {
            // The handler shows the reconnect dialog; its failure must not end the failed call.
        }
        finally
        {
            Interlocked.Exchange(ref handlerRunning, 0);
        }
    }

    /// <summary>Any HTTP answer from the server's address counts as reachable.</summary>
    public async Task<bool> IsServerReachableAsync()
    {
        try
        {
            using var response = await owner.Client.GetAsync(string.Empty);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
