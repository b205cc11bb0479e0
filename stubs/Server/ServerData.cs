// Stand-in for the backend's database: users and the module catalogue are read from the plain
// JSON files in Data/; bindings, sessions, tickets, messages and notifications live in
// memory for as long as the server runs.
using Newtonsoft.Json;

namespace StandInServer;

public class UserRecord
{
    public int Id { get; set; }
    public string Login { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
    public string? Email { get; set; }
    public string? Name { get; set; }
    public string? Phone { get; set; }
    public DateTime? PremiumExpirationDate { get; set; }
    public DateTime? SubscriptionExpirationDate { get; set; }
    public DateTime? HpPlusExpirationDate { get; set; }
    public DateTime? LastFileUploadUtc { get; set; }
    public int FileUploadsToday { get; set; }
    public int WalletBalance { get; set; }

    public string? WindowsSerial { get; set; }
    public string? SSDSerial { get; set; }
    public string? CPUSerial { get; set; }
    public string? MotherboardSerial { get; set; }
    public string? ComputerName { get; set; }
    public string? BuildVersion { get; set; }

    public string? SecondaryWindowsSerial { get; set; }
    public string? SecondarySSDSerial { get; set; }
    public string? SecondaryCPUSerial { get; set; }
    public string? SecondaryMotherboardSerial { get; set; }
    public string? SecondaryComputerName { get; set; }
    public string? SecondaryBuildVersion { get; set; }
    public bool IsSecondaryDeviceActive { get; set; }

    /// <summary>The account may register one second PC as its secondary device.</summary>
    public bool AllowSecondaryDevice { get; set; }

    public DateTime? FirstHardwareChangeUtc { get; set; }
    public int HardwareChangesCount { get; set; }

    public string? Reseller { get; set; }
    public string? ColorStyle { get; set; }

    [JsonIgnore]
    public bool HasPrimary => WindowsSerial != null;

    [JsonIgnore]
    public bool HasSecondary => SecondaryWindowsSerial != null;
}

public class BrandRecord
{
    public string Name { get; set; } = string.Empty;
    public List<EcuRecord> Ecus { get; set; } = new();
}

public class EcuRecord
{
    public int Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string MethodName { get; set; } = string.Empty;
    public string ToolTip { get; set; } = string.Empty;
    public DateTime CreatedModifiedDate { get; set; }
    public int SuccessfulSaves { get; set; }
}

/// <summary>The machine a request comes from, as the client reports it.</summary>
public class Hardware
{
    public string? WindowsSerial { get; set; }
    public string? SSDSerial { get; set; }
    public string? CPUSerial { get; set; }
    public string? MotherboardSerial { get; set; }
    public string? ComputerName { get; set; }
    public string? BuildVersion { get; set; }
}

public class Session
{
    public string Token { get; set; } = string.Empty;
    public string Login { get; set; } = string.Empty;
    public string DeviceType { get; set; } = "Unknown";
    public bool IsDtcBox { get; set; }
    public byte[]? CurrentFile { get; set; }
    public string? CurrentFileHash { get; set; }
    public string? CurrentFileName { get; set; }
    public DateTime LastSeenUtc { get; set; } = DateTime.UtcNow;
}

public class TicketRecord
{
    public long Id { get; set; }
    public string Number { get; set; } = string.Empty;
    public string Login { get; set; } = string.Empty;
    public string Phone { get; set; } = string.Empty;
    public string Outcome { get; set; } = "open";
    public string AdminMessage { get; set; } = string.Empty;
    public string MethodName { get; set; } = string.Empty;
    public bool Checked { get; set; }
    public bool HasFirmware { get; set; }
    public string FirmwareFileName { get; set; } = string.Empty;
    public DateTime CreatedUtc { get; set; }
    public DateTime? CheckedUtc { get; set; }
    public bool IsUnread { get; set; }
}

public class TicketMessageRecord
{
    public long Id { get; set; }
    public long TicketId { get; set; }
    public string TicketNumber { get; set; } = string.Empty;
    public string Author { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public bool IsFromSupport { get; set; }
    public DateTime CreatedUtc { get; set; }
}

public class NotificationRecord
{
    public long Id { get; set; }
    public string Login { get; set; } = string.Empty;
    public string Type { get; set; } = "ticket_message";
    public long? TicketId { get; set; }
    public string TicketNumber { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
    public bool IsFromSupport { get; set; }
    public DateTime CreatedUtc { get; set; }
}

public class ReportRecord
{
    public string Login { get; set; } = string.Empty;
    public string Kind { get; set; } = string.Empty;
    public string Details { get; set; } = string.Empty;
    public DateTime CreatedUtc { get; set; }
}

/// <summary>An update the server offers at sign-in to clients older than Version.</summary>
public class UpdateOffer
{
    public string Version { get; set; } = string.Empty;
    public string FileName { get; set; } = string.Empty;
    public byte[] File { get; set; } = Array.Empty<byte>();
    public string ReleaseNotes { get; set; } = string.Empty;
    public bool Mandatory { get; set; }
}

public class ServerData
{
    public object Sync { get; } = new();
    public List<UserRecord> Users { get; }
    public List<BrandRecord> Brands { get; }
    public Dictionary<string, Session> Sessions { get; } = new();
    public List<TicketRecord> Tickets { get; } = new();
    public List<TicketMessageRecord> TicketMessages { get; } = new();
    public List<NotificationRecord> Notifications { get; } = new();
    public List<ReportRecord> Reports { get; } = new();

    /// <summary>None unless Data/update.json is there or a test sets it.</summary>
    public UpdateOffer? Update { get; set; }

    /// <summary>Starts at the time of the server's start, so a restarted server's ids lie above any it handed out before.</summary>
    private long nextId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    public ServerData(List<UserRecord> users, List<BrandRecord> brands)
    {
        Users = users;
        Brands = brands;
    }

    public static ServerData Load(string folder)
    {
        var users = JsonConvert.DeserializeObject<List<UserRecord>>(File.ReadAllText(Path.Combine(folder, "users.json"))) ?? new();
        var brands = JsonConvert.DeserializeObject<List<BrandRecord>>(File.ReadAllText(Path.Combine(folder, "modules.json"))) ?? new();
        var update = Path.Combine(folder, "update.json");
        return new ServerData(users, brands)
        {
            Update = File.Exists(update) ? JsonConvert.DeserializeObject<UpdateOffer>(File.ReadAllText(update)) : null
        };
    }

    public long NextId() => Interlocked.Increment(ref nextId);

    public UserRecord? FindUser(string? login) =>
        Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));

    public Session? FindSession(string? token) =>
        token != null && Sessions.TryGetValue(token, out var session) ? session : null;

    public IEnumerable<(BrandRecord Brand, EcuRecord Ecu)> Modules() =>
        Brands.SelectMany(b => b.Ecus.Select(e => (b, e)));

    /// <summary>A message on a ticket.</summary>
    public TicketMessageRecord AddMessage(TicketRecord ticket, string author, string text, bool fromSupport = false)
    {
        lock (Sync)
        {
            var message = new TicketMessageRecord
            {
                Id = NextId(),
                TicketId = ticket.Id,
                TicketNumber = ticket.Number,
                Author = author,
                Text = text,
                IsFromSupport = fromSupport,
                CreatedUtc = DateTime.UtcNow
            };
            TicketMessages.Add(message);
            return message;
        }
    }

    /// <summary>A message from support on a ticket, with the notification the client polls for.</summary>
    public TicketMessageRecord AddSupportMessage(TicketRecord ticket, string text)
    {
        lock (Sync)
        {
            var message = AddMessage(ticket, "Support", text, true);
            ticket.IsUnread = true;
            ticket.Checked = true;
            ticket.CheckedUtc = message.CreatedUtc;
            ticket.AdminMessage = text;
            Notifications.Add(new NotificationRecord
            {
                Id = message.Id,
                Login = ticket.Login,
                Type = "ticket_message",
                TicketId = ticket.Id,
                TicketNumber = ticket.Number,
                Title = ticket.MethodName,
                Text = text,
                IsFromSupport = true,
                CreatedUtc = message.CreatedUtc
            });
            return message;
        }
    }
}
