// Stand-in for the backend's message service: one endpoint, POST /api/message, takes the
// client's envelope {Type, Login, Content} (Newtonsoft, PascalCase, byte[] as Base64) and
// answers with the same envelope; a refusal is {Type: "ErrorMessage", Content: {ErrorMessage}}.
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer;

public class Envelope
{
    public string Type { get; set; } = string.Empty;
    public string Login { get; set; } = string.Empty;
    public JObject Content { get; set; } = new();
}

public static class MessageEndpoint
{
    public static void Map(WebApplication app, ServerData data)
    {
        app.MapPost("/api/message", async (HttpRequest request) =>
        {
            using var reader = new StreamReader(request.Body);
            var body = await reader.ReadToEndAsync();
            Envelope? message;
            try
            {
                message = JsonConvert.DeserializeObject<Envelope>(body);
            }
            catch (JsonException)
            {
                message = null;
            }

            var reply = message == null
                ? Error("The request is not a message.")
                : Handle(data, message, BearerToken(request));
            reply.Login = message?.Login ?? string.Empty;
            return Results.Content(JsonConvert.SerializeObject(reply), "application/json");
        });
    }

    public static string? BearerToken(HttpRequest request)
    {
        var header = request.Headers.Authorization.ToString();
        return header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : null;
    }

    private static Envelope Error(string text) => new()
    {
        Type = "ErrorMessage",
        Content = new JObject { ["ErrorMessage"] = text }
    };

    private static Envelope Reply(string type, JObject? content = null) => new()
    {
        Type = type,
        Content = content ?? new JObject()
    };

    private static Envelope Handle(ServerData data, Envelope message, string? token)
    {
        lock (data.Sync)
        {
            if (message.Type == "Login")
                return Login(data, message);

            var session = data.FindSession(token);
            if (session == null || !string.Equals(session.Login, message.Login, StringComparison.OrdinalIgnoreCase))
                return Error("Unauthorized: the session has ended. Please sign in again.");
            session.LastSeenUtc = DateTime.UtcNow;
            var user = data.FindUser(session.Login)!;

            switch (message.Type)
            {
                case "UnregisterHardware":
                    return Unregister(user, ReadHardware(message.Content));
                case "DeactivateSecondaryDevice":
                    return DeactivateSecondary(user, ReadHardware(message.Content));
                case "ResetSession":
                    session.CurrentFile = null;
                    session.CurrentFileHash = null;
                    session.CurrentFileName = null;
                    return Reply("ResetSessionOk");
                case "GetModules":
                    return Modules(data);
                case "UploadFile":
                    return Upload(data, user, session, message.Content);
                case "ProcessFile":
                    return Process(data, user, session, message.Content);
                case "SaveFile":
                    return Save(data, session, message.Content);
                case "SendFileExecuted":
                    return FileExecuted(data, user, message.Content);
                case "ReportVirtualMachine":
                    data.Reports.Add(new ReportRecord { Login = user.Login, Kind = "VirtualMachine", Details = message.Content.ToString(Formatting.None), CreatedUtc = DateTime.UtcNow });
                    return Reply("ReportOk");
                case "AuthenticateDTCBox":
                    var boxToken = Guid.NewGuid().ToString("N");
                    data.Sessions[boxToken] = new Session { Token = boxToken, Login = user.Login, DeviceType = session.DeviceType, IsDtcBox = true };
                    return Reply("OkDTCBox", new JObject { ["AccessToken"] = boxToken });
                default:
                    return Error($"Unknown message type: {message.Type}");
            }
        }
    }

    private static bool InForce(DateTime? date) => date.HasValue && date.Value.ToUniversalTime() > DateTime.UtcNow;

    private static string Norm(string? value) => (value ?? string.Empty).Trim().ToUpperInvariant();

    private static bool SamePc(Hardware hw, string? windows, string? ssd, string? cpu, string? board, string? name) =>
        Norm(hw.WindowsSerial) == Norm(windows) && Norm(hw.SSDSerial) == Norm(ssd) && Norm(hw.CPUSerial) == Norm(cpu)
        && Norm(hw.MotherboardSerial) == Norm(board) && Norm(hw.ComputerName) == Norm(name);

    private static bool IsPrimary(UserRecord u, Hardware hw) =>
        u.HasPrimary && SamePc(hw, u.WindowsSerial, u.SSDSerial, u.CPUSerial, u.MotherboardSerial, u.ComputerName);

    private static bool IsSecondary(UserRecord u, Hardware hw) =>
        u.HasSecondary && u.IsSecondaryDeviceActive
        && SamePc(hw, u.SecondaryWindowsSerial, u.SecondarySSDSerial, u.SecondaryCPUSerial, u.SecondaryMotherboardSerial, u.SecondaryComputerName);

    /// <summary>The login request carries LoginHardwareDto's flat fields; the others a HardwareInfo object.</summary>
    private static Hardware ReadHardware(JObject content)
    {
        if (content["HardwareInfo"] is JObject info)
            return new Hardware
            {
                WindowsSerial = (string?)info["WindowsSerialNumber"] ?? string.Empty,
                SSDSerial = (string?)info["SSDSerialNumber"] ?? string.Empty,
                CPUSerial = (string?)info["CPUSerialNumber"] ?? string.Empty,
                MotherboardSerial = (string?)info["MotherboardSerialNumber"] ?? string.Empty,
                ComputerName = (string?)info["ComputerName"] ?? string.Empty,
                BuildVersion = (string?)info["BuildVersion"] ?? string.Empty
            };

        return new Hardware
        {
            WindowsSerial = (string?)content["WindowsSerial"] ?? string.Empty,
            SSDSerial = (string?)content["SSDSerial"] ?? string.Empty,
            CPUSerial = (string?)content["CPUSerial"] ?? string.Empty,
            MotherboardSerial = (string?)content["MotherboardSerial"] ?? string.Empty,
            ComputerName = (string?)content["ComputerName"] ?? string.Empty,
            BuildVersion = (string?)content["BuildVersion"] ?? string.Empty
        };
    }

    private static Envelope Login(ServerData data, Envelope message)
    {
        var user = data.FindUser(message.Login);
        if (user == null || user.Password != (string?)message.Content["Password"])
            return Error("Invalid login or password.");

        var hw = ReadHardware(message.Content);
        string deviceType;
        if (!user.HasPrimary)
        {
            user.WindowsSerial = hw.WindowsSerial;
            user.SSDSerial = hw.SSDSerial;
            user.CPUSerial = hw.CPUSerial;
            user.MotherboardSerial = hw.MotherboardSerial;
            user.ComputerName = hw.ComputerName;
            user.BuildVersion = hw.BuildVersion;
            deviceType = "Primary";
        }
        else if (IsPrimary(user, hw))
        {
            user.BuildVersion = hw.BuildVersion;
            deviceType = "Primary";
        }
        else if (IsSecondary(user, hw))
        {
            user.SecondaryBuildVersion = hw.BuildVersion;
            deviceType = "Secondary";
        }
        else if (user.AllowSecondaryDevice && !user.IsSecondaryDeviceActive)
        {
            user.SecondaryWindowsSerial = hw.WindowsSerial;
            user.SecondarySSDSerial = hw.SSDSerial;
            user.SecondaryCPUSerial = hw.CPUSerial;
            user.SecondaryMotherboardSerial = hw.MotherboardSerial;
            user.SecondaryComputerName = hw.ComputerName;
            user.SecondaryBuildVersion = hw.BuildVersion;
            user.IsSecondaryDeviceActive = true;
            deviceType = "Secondary";
        }
        else
        {
            return Error("This account is registered to another PC. Unregister that PC first.");
        }

        var token = Guid.NewGuid().ToString("N");
        data.Sessions[token] = new Session { Token = token, Login = user.Login, DeviceType = deviceType };

        var userJson = JObject.FromObject(user);
        userJson.Remove("Password");
        userJson.Remove("AllowSecondaryDevice");
        userJson["Token"] = token;

        return Reply("LoginOk", new JObject
        {
            ["User"] = userJson,
            ["AccessToken"] = token,
            ["DeviceType"] = deviceType,
            ["ProcessingResult"] = UpdateFor(data.Update, hw.BuildVersion)
        });
    }

    private static JObject UpdateFor(UpdateOffer? offer, string? clientVersion)
    {
        var result = new JObject { ["UpdateAvailable"] = false };
        if (offer == null || !Version.TryParse(offer.Version, out var offered)
            || (Version.TryParse(clientVersion, out var current) && current >= offered))
            return result;

        result["UpdateAvailable"] = true;
        result["UpdateVersion"] = offer.Version;
        result["UpdateFile"] = offer.File;
        result["UpdateFileName"] = offer.FileName;
        result["UpdateFileHash"] = FileStandIn.Hash(offer.File);
        result["UpdateReleaseNotes"] = offer.ReleaseNotes;
        result["UpdateIsMandatory"] = offer.Mandatory;
        return result;
    }

    private static Envelope Unregister(UserRecord user, Hardware hw)
    {
        if (IsPrimary(user, hw))
        {
            user.WindowsSerial = user.SSDSerial = user.CPUSerial = user.MotherboardSerial = user.ComputerName = user.BuildVersion = null;
        }
        else if (IsSecondary(user, hw))
        {
            ClearSecondary(user);
        }
        else
        {
            return Error("This PC is not registered to the account.");
        }

        user.FirstHardwareChangeUtc ??= DateTime.UtcNow;
        user.HardwareChangesCount++;
        return Reply("UnregisterHardwareOk");
    }

    private static void ClearSecondary(UserRecord user)
    {
        user.SecondaryWindowsSerial = user.SecondarySSDSerial = user.SecondaryCPUSerial = null;
        user.SecondaryMotherboardSerial = user.SecondaryComputerName = user.SecondaryBuildVersion = null;
        user.IsSecondaryDeviceActive = false;
    }

    private static Envelope DeactivateSecondary(UserRecord user, Hardware hw)
    {
        if (!user.IsSecondaryDeviceActive)
            return Error("No secondary device is active on this account.");

        ClearSecondary(user);
        return Reply("DeactivateSecondaryDeviceOk", new JObject
        {
            ["DeviceType"] = IsPrimary(user, hw) ? "Primary" : "Unknown"
        });
    }

    public static JObject ModuleJson(ServerData data, BrandRecord brand, EcuRecord ecu)
    {
        return new JObject
        {
            ["Id"] = ecu.Id,
            ["Brand"] = brand.Name,
            ["ECU"] = ecu.Name,
            ["MethodName"] = ecu.MethodName,
            ["ToolTip"] = ecu.ToolTip,
            ["SuccessfulSaves"] = ecu.SuccessfulSaves,
            ["CreatedModifiedDate"] = ecu.CreatedModifiedDate
        };
    }

    private static Envelope Modules(ServerData data)
    {
        var modules = new JArray(data.Modules().Select(m => ModuleJson(data, m.Brand, m.Ecu)));
        var updates = new JArray(data.Modules()
            .OrderByDescending(m => m.Ecu.CreatedModifiedDate)
            .Select(m => new JObject { ["Brand"] = m.Brand.Name, ["ECU"] = m.Ecu.Name, ["CreatedModifiedDate"] = m.Ecu.CreatedModifiedDate }));
        return Reply("ModulesOk", new JObject
        {
            ["Modules"] = modules,
            ["ModuleUpdateInfo"] = new JObject { ["Count"] = updates.Count, ["Modules"] = updates }
        });
    }

    private static EcuRecord? FindModule(ServerData data, string? methodName) =>
        data.Modules().Select(m => m.Ecu).FirstOrDefault(e => string.Equals(e.MethodName, methodName, StringComparison.OrdinalIgnoreCase));

    private static Envelope Upload(ServerData data, UserRecord user, Session session, JObject content)
    {
        if (content["ProcessingResult"] is not JObject result)
            return Error("The request carries no file.");
        if (FindModule(data, (string?)result["MethodName"]) == null)
            return Error($"Unknown module method: {result["MethodName"]}");

        var error = FileStandIn.Analyse(result);
        if (error != null)
            return Error(error);

        session.CurrentFile = FileStandIn.Bytes(result["OriFile"]);
        session.CurrentFileHash = FileStandIn.Hash(session.CurrentFile);
        session.CurrentFileName = (string?)result["FileName"];
        if (user.LastFileUploadUtc?.Date != DateTime.UtcNow.Date)
            user.FileUploadsToday = 0;
        user.FileUploadsToday++;
        user.LastFileUploadUtc = DateTime.UtcNow;
        return Reply("ProcessingOk", new JObject { ["ProcessingResult"] = result });
    }

    /// <summary>The request's file must be the one uploaded in this session (or left out).</summary>
    private static string? CheckSessionFile(Session session, JObject result)
    {
        var file = FileStandIn.Bytes(result["OriFile"]);
        return session.CurrentFile != null && (file.Length == 0 || FileStandIn.Hash(file) == session.CurrentFileHash)
            ? null
            : "No file is loaded in this session. Open the file again.";
    }

    private static Envelope Process(ServerData data, UserRecord user, Session session, JObject content)
    {
        if (content["ProcessingResult"] is not JObject result)
            return Error("The request carries no file.");
        var report = false;
        var error = CheckSessionFile(session, result)
                    ?? FileStandIn.Process(result, session.CurrentFile!, InForce(user.HpPlusExpirationDate), out report);
        if (error != null)
            return Error(error);

        if (report)
            data.Reports.Add(new ReportRecord { Login = user.Login, Kind = "Report", Details = (string?)result["FileName"] ?? string.Empty, CreatedUtc = DateTime.UtcNow });
        return Reply("ProcessingOk", new JObject { ["ProcessingResult"] = result });
    }

    private static Envelope Save(ServerData data, Session session, JObject content)
    {
        if (content["ProcessingResult"] is not JObject result)
            return Error("The request carries no file.");
        var error = CheckSessionFile(session, result) ?? FileStandIn.Save(result);
        if (error != null)
            return Error(error);

        var module = FindModule(data, (string?)result["MethodName"]);
        if (module != null)
            module.SuccessfulSaves++;
        return Reply("ProcessingOk", new JObject { ["ProcessingResult"] = result });
    }

    private static Envelope FileExecuted(ServerData data, UserRecord user, JObject content)
    {
        if (content["ProcessingResult"] is not JObject result)
            return Error("The request carries no file.");

        data.Reports.Add(new ReportRecord { Login = user.Login, Kind = "FileExecuted", Details = result.ToString(Formatting.None), CreatedUtc = DateTime.UtcNow });
        result["FeaturesExecuted"] = FileStandIn.Flags(result["FeaturesExecuted"]) | FileStandIn.SendReport;
        return Reply("ProcessingOk", new JObject { ["ProcessingResult"] = result });
    }
}
