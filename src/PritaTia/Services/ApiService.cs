/*
 * Two server calls share Client. UpdateByNumberAsync sends a PATCH for one number with the token
 * in that request's own header, while RequestChatAsync puts the token on Client's default headers
 * and then sends a message through SendMessageAsync. Both return a tuple whose Error is null only
 * on success.
 */
using PritaTia.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PritaTia.Services;

public partial class ApiService
{
    private async Task<(bool Success, string? Error)> UpdateByNumberAsync(
        string number, string token)
    {
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Patch,
                (string)(TextValue)432 + number + (string)(TextValue)434);
            request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue((string)(TextValue)437, token);
            using var response = await Client.SendAsync(request);
            if (response.IsSuccessStatusCode) return (true, null);
            var body = await response.Content.ReadAsStringAsync();
            // When ExtractError finds nothing in the body, the error falls back to a fixed text
            // followed by the status code.
            var desc = ExtractError(body) ?? $"{(string)(TextValue)441}{response.StatusCode}";
            return (false, desc);
        }
        catch (Exception ex)
        {
            // Any exception, including a connection failure, becomes a failed result instead of
            // propagating.
            return (false, ServerConnection.Describe(ex, (string)(TextValue)449));
        }
    }

    public async Task<(bool Success, string? ChatId, string? Error)> RequestChatAsync(
        string token, string login)
    {
        var headers = Client.DefaultRequestHeaders;
        // Setting DefaultRequestHeaders affects every later request sent through Client, not just
        // this one.
        headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue((string)(TextValue)458, token);
        var message = new Message
        {
            Type = (string)(TextValue)460,
            Login = login,
            Content = new Newtonsoft.Json.Linq.JObject()
        };
        var reply = await SendMessageAsync(message, (string)(TextValue)465);
        var messageType = reply.Type;
        if (messageType == (string)(TextValue)472)
        {
            var content = reply.Content;
            var text = content[(string)(TextValue)478]?.ToString();
            // Even with the expected reply type, a non-empty error field still counts as failure.
            if (!string.IsNullOrEmpty(text)) return (Success: false, ChatId: null, Error: text);
            var content2 = reply.Content;
            return (Success: true, ChatId: content2[(string)(TextValue)484]?.ToString(), Error: null);
        }

        Newtonsoft.Json.Linq.JObject content3 = reply.Content;
        // Any other reply type is a failure; null Content or a missing field falls back to a fixed
        // message.
        return (Success: false, ChatId: null, Error: content3?[(string)(TextValue)491]?.ToString() ?? (string)(TextValue)498);
    }
}
