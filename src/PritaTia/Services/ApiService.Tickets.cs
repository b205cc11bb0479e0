/*
 * Wraps the support-ticket and notification endpoints of the REST API around one helper,
 * SendRestAsync, which every public method here except CloseTicketAsync calls with an HTTP method,
 * a URL and the caller's token. The helper sends an optional JSON body, maps a 401 to
 * MessageErrorDescriptions.Unauthorized, any other failing status to error text and any exception
 * to a description, so it never throws to its callers. Each public method then turns the parsed
 * JSON into its own result tuple, using empty lists rather than null on failure.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PritaTia.Models;

namespace PritaTia.Services;

/// <summary>
/// REST calls with "Authorization: Bearer &lt;token&gt;": support tickets and notifications.
/// </summary>
public partial class ApiService
{
    public async Task<(bool Success, string? Number, string? Error)> CreateTicketAsync(string token, string phone, ProcessingResult? context)
    {
        var (ok, body, error) = await SendRestAsync(HttpMethod.Post, Constants.TicketsUrl, token,
            new { Phone = phone, FileName = context?.FileName, MethodName = context?.MethodName });
        // A success without a body, or with a body that has no Number, still reports success, but
        // with a null number.
        return ok ? (true, body?["Number"]?.ToString(), null) : (false, null, error);
    }

    public async Task<(bool Success, List<TicketItem> Tickets, string? Error)> GetTicketsAsync(string token)
    {
        var (ok, body, error) = await SendRestAsync(HttpMethod.Get, Constants.TicketsUrl, token, null);
        // A failure yields an empty list rather than null, and so does a success whose body was
        // empty or whitespace.
        return ok ? (true, body?.ToObject<List<TicketItem>>() ?? new List<TicketItem>(), null) : (false, new List<TicketItem>(), error);
    }

    public async Task<(bool Success, List<TicketMessage> Messages, string? Error)> GetTicketThreadAsync(string token, string number)
    {
        // The ticket number is escaped as a single path segment, so "T/7" is sent as "T%2F7" and
        // does not add a path level.
        var (ok, body, error) = await SendRestAsync(HttpMethod.Get, $"{Constants.TicketsUrl}/{Uri.EscapeDataString(number)}/messages", token, null);
        return ok ? (true, body?.ToObject<List<TicketMessage>>() ?? new List<TicketMessage>(), null) : (false, new List<TicketMessage>(), error);
    }

    public async Task<(bool Success, string? Error)> ReplyTicketAsync(string token, string number, string text)
    {
        var (ok, _, error) = await SendRestAsync(HttpMethod.Post, $"{Constants.TicketsUrl}/{Uri.EscapeDataString(number)}/messages", token, new { Text = text });
        return (ok, error);
    }

    public async Task<(bool Success, string? Error)> MarkTicketReadAsync(string token, string number)
    {
        var (ok, _, error) = await SendRestAsync(HttpMethod.Post, $"{Constants.TicketsUrl}/{Uri.EscapeDataString(number)}/read", token, null);
        return (ok, error);
    }

    public Task<(bool Success, string? Error)> CloseTicketAsync(string token, string number) =>
        UpdateByNumberAsync(number, token);

    public async Task<(bool Success, NotificationsResult? Result, string? Error)> GetNotificationsAsync(string token, long since)
    {
        var (ok, body, error) = await SendRestAsync(HttpMethod.Get, $"{Constants.NotificationsUrl}?since={since}", token, null);
        return ok ? (true, body?.ToObject<NotificationsResult>() ?? new NotificationsResult(), null) : (false, null, error);
    }

    private async Task<(bool Success, JToken? Body, string? Error)> SendRestAsync(HttpMethod method, string url, string token, object? body)
    {
        try
        {
            using var request = new HttpRequestMessage(method, url);
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(Constants.AuthScheme, token);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using var response = await Client.SendAsync(request);
            // The body is read before the status is checked, so its error text is available when
            // the answer is a failure.
            var text = await response.Content.ReadAsStringAsync();

            if (response.StatusCode == HttpStatusCode.Unauthorized)
                return (false, null, MessageErrorDescriptions.Unauthorized);
            if (!response.IsSuccessStatusCode)
                return (false, null, ExtractError(text) ?? $"HTTP {(int)response.StatusCode} {response.StatusCode}");

            // A body that is not valid JSON makes JToken.Parse throw, and the catch below reports
            // it as a failed request.
            return (true, string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text), null);
        }
        catch (Exception ex)
        {
            // Describe builds the user's text from the full URL; for HttpRequestException,
            // TaskCanceledException or SocketException it also starts the server-unavailable
            // handler.
            return (false, null, ServerConnection.Describe(ex, url));
        }
    }
}
