using System.Reflection;

namespace PritaTia;

/// <summary>
/// Fixed values of the client: its version and the server paths, relative to the ServerUrl setting.
/// </summary>
public static class Constants
{
    public static readonly string AppVersion =
        Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "1.0.0.0";

    public const string AuthScheme = "Bearer";

    public const string MessageUrl = "api/message";
    public const string ActivateUrl = "api/keys/activate";
    public const string HeartbeatUrl = "api/heartbeat";
    public const string NotificationsUrl = "api/notifications";
    public const string TicketsUrl = "api/tickets";
}
