/*
 * Toast notifications of the client, shown as balloons of the tray icon. A toast carries its
 * arguments as "key=value;key=value" (values escaped); clicking it raises Activated with those
 * arguments, and GetArgument reads one value back out of them.
 */
using System;
using System.Linq;

namespace PritaTia.Services;

public class ToastNotificationService
{
    private readonly TrayIconService _trayIcon;

    /// <summary>A toast was clicked; carries the toast's arguments.</summary>
    public event EventHandler<string>? Activated;

    public event EventHandler<string>? ToastActivated
    {
        add => Activated += value;
        remove => Activated -= value;
    }

    public ToastNotificationService(TrayIconService trayIcon)
    {
        _trayIcon = trayIcon;
        _trayIcon.BalloonClicked += (_, arguments) => Activated?.Invoke(this, arguments);
    }

    public void Show(string title, string message, string arguments)
    {
        _trayIcon.ShowNotification(title, message, arguments);
    }

    /// <summary>Example: ("command", "openTickets"), ("number", "T-7") gives "command=openTickets;number=T-7".</summary>
    public static string BuildArguments(params (string Key, string Value)[] pairs)
    {
        return string.Join(";", pairs.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)));
    }

    /// <summary>The value stored under key in the arguments, or null when it is not there.</summary>
    public static string? GetArgument(string arguments, string key)
    {
        if (string.IsNullOrEmpty(arguments))
            return null;

        foreach (var pair in arguments.Split(';'))
        {
            var separator = pair.IndexOf('=');
            var name = separator < 0 ? pair : pair.Substring(0, separator);
            if (string.Equals(name, key, StringComparison.Ordinal))
                return separator < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(separator + 1));
        }

        return null;
    }
}
