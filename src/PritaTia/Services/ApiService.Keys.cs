/*
 * Reports device activation and heartbeats to the key service, returning a success flag plus error
 * text rather than throwing. Each method first stores the token as the default Authorization
 * header of the shared Client, so later requests on that client carry the latest token. Exceptions
 * become text through ServerConnection.Describe.
 */
using PritaTia.Models;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace PritaTia.Services
{
    /// <summary>
    /// HTTPS calls to the server's key service (not the TCP chat).
    ///
    /// Both calls are POST requests, authenticated with "Authorization: Bearer &lt;token&gt;".
    /// </summary>
    public partial class ApiService
    {
        public async Task<(bool ok, string? error)> ActivateAsync(string token, DeviceType deviceType)
        {
            Client.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue(Constants.AuthScheme, token);
            try
            {
                // The enum's name from ToString is sent as the device_type JSON field.
                var body = new { device_type = deviceType.ToString() };
                var content = new StringContent(
                    JsonConvert.SerializeObject(body),
                    System.Text.Encoding.UTF8,
                    "application/json");

                var resp = await Client.PostAsync(Constants.ActivateUrl, content);
                if (resp.IsSuccessStatusCode) return (true, null);

                var text = await resp.Content.ReadAsStringAsync();
                // A non-success reply becomes "HTTP <status>: <body>", so callers get both the
                // status and the server's message.
                return (false, $"HTTP {resp.StatusCode}: {text}");
            }
            catch (Exception ex)
            {
                return (false, ServerConnection.Describe(ex, Constants.ActivateUrl));
            }
        }

        public async Task<(bool ok, string? error)> HeartbeatAsync(string token)
        {
            try
            {
                Client.DefaultRequestHeaders.Authorization =
                    new System.Net.Http.Headers.AuthenticationHeaderValue(Constants.AuthScheme, token);

                // No request body is sent; the call relies on the Authorization header set above.
                var resp = await Client.PostAsync(Constants.HeartbeatUrl, null);
                if (resp.IsSuccessStatusCode) return (true, null);

                var text = await resp.Content.ReadAsStringAsync();
                // Unlike activation, only the raw response body is returned, without the status
                // code.
                return (false, text);
            }
            catch (Exception ex)
            {
                return (false, ServerConnection.Describe(ex, string.Empty));
            }
        }
    }
}
