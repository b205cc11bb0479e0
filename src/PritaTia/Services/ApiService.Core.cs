using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PritaTia.Helpers;

namespace PritaTia.Services;

/// <summary>
/// The client's connection to the server: the message envelope posted to one endpoint, and REST
/// calls with a Bearer token. The address comes from the ServerUrl setting.
/// </summary>
public partial class ApiService
{
    public HttpClient Client { get; }

    public ServerConnection ServerConnection { get; }

    /// <summary>
    /// Called with a reachability probe when a call finds the server down; its result tells
    /// whether the server came back.
    /// </summary>
    public Func<Func<Task<bool>>, Task<bool>>? ServerUnavailableHandler { get; set; }

    /// <summary>Time of the last session message the server answered; the notification poll and
    /// the ticket calls do not count, so the inactivity prompt can see an idle session.</summary>
    public DateTime LastSessionActivityUtc { get; private set; } = DateTime.MinValue;

    public Func<object?>? FocusResolver { get; private set; }

    public ApiService()
    {
        var handler = new HttpClientHandler();
        HttpHandlerCertOptionSetter.SetClientCertificateOptions(handler, ClientCertificateOption.Manual);
        HttpHandlerCertValidationSetter.SetServerCertificateValidation(handler, (request, certificate, chain, errors) =>
            global::CertificateValidator.ValidateServerCertificate(request.RequestUri?.Host ?? string.Empty, certificate!, errors));

        Client = new HttpClient(handler)
        {
            BaseAddress = new Uri(PritaTia.Properties.Settings.Default.ServerUrl)
        };
        ServerConnection = new ServerConnection(this);
    }

    public void SetFocusResolver(Func<object?>? resolver)
    {
        FocusResolver = resolver;
    }

    /// <summary>
    /// Posts the envelope and returns the server's answer. A failed call comes back as an
    /// ErrorMessage envelope whose content holds the error text.
    /// </summary>
    public async Task<Message> SendMessageAsync(Message message, string expectedType)
    {
        try
        {
            using var body = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");
            using var response = await Client.PostAsync(Constants.MessageUrl, body);
            var text = await response.Content.ReadAsStringAsync();
            LastSessionActivityUtc = DateTime.UtcNow;

            Message? reply = null;
            try
            {
                reply = JsonConvert.DeserializeObject<Message>(text);
            }
            catch (JsonException)
            {
            }

            if (reply == null || string.IsNullOrEmpty(reply.Type))
                return ErrorReply(ExtractError(text) ?? $"HTTP {(int)response.StatusCode} {response.StatusCode}");

            reply.Content ??= new JObject();
            if (reply.Type != expectedType && reply.Type != MessageTypes.ErrorMessage)
                System.Diagnostics.Debug.WriteLine($"[ApiService] {message.Type}: expected {expectedType}, got {reply.Type}");
            return reply;
        }
        catch (Exception ex)
        {
            return ErrorReply(ServerConnection.Describe(ex, Constants.MessageUrl));
        }
    }

    private static Message ErrorReply(string error) => new Message
    {
        Type = MessageTypes.ErrorMessage,
        Content = new JObject { [MessageContentKeys.ErrorMessage] = error }
    };

    /// <summary>
    /// The error text of a failed answer: a JSON body's error field, or a short plain-text body.
    /// </summary>
    public static string? ExtractError(string? body)
    {
        if (string.IsNullOrWhiteSpace(body))
            return null;

        try
        {
            if (JToken.Parse(body) is JObject json)
            {
                foreach (var key in new[] { MessageContentKeys.ErrorMessage, "error", "message", "detail", "title" })
                {
                    var value = json.GetValue(key, StringComparison.OrdinalIgnoreCase);
                    if (value is { Type: JTokenType.String } && !string.IsNullOrWhiteSpace(value.ToString()))
                        return value.ToString();
                }
                return null;
            }
        }
        catch (JsonException)
        {
            var text = body.Trim();
            return text.StartsWith('<') || text.Length > 500 ? null : text;
        }

        return null;
    }

    private static JObject HardwareContent()
    {
        var hw = HardwareInfoHelper.GetHardwareInfo();
        return JObject.FromObject(new { HardwareInfo = new { WindowsSerialNumber = hw.WindowsSerial, SSDSerialNumber = hw.SSDSerial, CPUSerialNumber = hw.CPUSerial, MotherboardSerialNumber = hw.MotherboardSerial, ComputerName = hw.ComputerName, BuildVersion = hw.BuildVersion } });
    }
}
