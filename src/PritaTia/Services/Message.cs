/*
 * Defines the message envelope with a type, a login and a JSON object, plus three sets of string
 * constants for message types, content keys and error texts.
 */
using Newtonsoft.Json.Linq;

namespace PritaTia.Services;

/// <summary>
/// The envelope the client and the server exchange: a type, the user's login and a JSON content.
/// </summary>
public class Message
{
    public string Type { get; set; } = string.Empty;
    public string Login { get; set; } = string.Empty;
    /// <summary>
    /// Every property starts non-null, so a new message serializes with an empty type, an empty
    /// login and an empty object rather than nulls.
    /// </summary>
    public JObject Content { get; set; } = new JObject();
}

public static class MessageTypes
{
    /// <summary>
    /// This has the same text as MessageContentKeys.ErrorMessage; one names a message type and the
    /// other names a key.
    /// </summary>
    public const string ErrorMessage = "ErrorMessage";

    /// <summary>
    /// Four of these come in strict pairs, a name and the same name plus "Ok": Login,
    /// UnregisterHardware, DeactivateSecondaryDevice and ResetSession. The others do not follow
    /// that form.
    /// </summary>
    public const string Login = "Login";
    public const string LoginOk = "LoginOk";
    public const string UnregisterHardware = "UnregisterHardware";
    public const string UnregisterHardwareOk = "UnregisterHardwareOk";
    public const string DeactivateSecondaryDevice = "DeactivateSecondaryDevice";
    public const string DeactivateSecondaryDeviceOk = "DeactivateSecondaryDeviceOk";
    public const string ResetSession = "ResetSession";
    public const string ResetSessionOk = "ResetSessionOk";
    public const string GetModules = "GetModules";
    public const string ModulesOk = "ModulesOk";
    public const string UploadFile = "UploadFile";
    public const string ProcessFile = "ProcessFile";
    public const string SaveFile = "SaveFile";
    public const string SendFileExecuted = "SendFileExecuted";
    public const string ProcessingOk = "ProcessingOk";
    public const string ReportVirtualMachine = "ReportVirtualMachine";
    public const string ReportOk = "ReportOk";
    public const string AuthenticateDTCBox = "AuthenticateDTCBox";
    public const string OkDTCBox = "OkDTCBox";
}

public static class MessageContentKeys
{
    public const string ErrorMessage = "ErrorMessage";
    public const string AccessToken = "AccessToken";
    public const string User = "User";
    public const string DeviceType = "DeviceType";
    public const string ProcessingResult = "ProcessingResult";
    public const string HardwareInfo = "HardwareInfo";
    public const string Modules = "Modules";
    public const string ModuleUpdateInfo = "ModuleUpdateInfo";
}

public static class MessageErrorDescriptions
{
    public const string UnknownErrorType = "The server sent an answer of an unknown type.";
    public const string ErrorReceivingModifiedBinaryFile = "The server's answer carried no processed file.";
    public const string ErrorReceivingUser = "The server's answer carried no user.";
    public const string ErrorReceivingModules = "The server's answer carried no module list.";
    /// <summary>
    /// SendRestAsync returns this exact text for an HTTP 401, so callers can compare against it
    /// instead of reading a status code.
    /// </summary>
    public const string Unauthorized = "Unauthorized";
}
