/*
 * Runs the login and the session calls over the message envelope. AuthenticateAsync sends the
 * credentials together with the hardware fields and, on success, installs the returned token on
 * the client. The other calls pass their token through SendWithTokenAsync, which sets the header
 * and posts. Every method checks for one expected reply type and otherwise returns the error text
 * that ErrorOf extracts. SendMessageAsync turns failures into error envelopes, so these methods
 * report failure through their tuples rather than by throwing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PritaTia.Helpers;
using PritaTia.Models;

namespace PritaTia.Services;

public partial class ApiService
{
    /// <summary>
    /// Success needs a LoginOk reply with no error text and with a User object. The token, the
    /// ProcessingResult and the DeviceType are optional and fall back to null, an empty
    /// ProcessingResult and Unknown respectively.
    /// </summary>
    public async Task<(bool Success, User User, string AccessToken, ProcessingResult ProcessingResult, string ErrorMessage, DeviceType DeviceType)>
        AuthenticateAsync(string login, string password)
    {
        var hw = HardwareInfoHelper.GetHardwareInfo();
        // Each null hardware field becomes an empty string, so the serialized DTO carries no
        // nulls.
        var dto = new LoginHardwareDto
        {
            Login = login,
            Password = password,
            WindowsSerial = hw.WindowsSerial ?? string.Empty,
            SSDSerial = hw.SSDSerial ?? string.Empty,
            CPUSerial = hw.CPUSerial ?? string.Empty,
            MotherboardSerial = hw.MotherboardSerial ?? string.Empty,
            ComputerName = hw.ComputerName ?? string.Empty,
            BuildVersion = hw.BuildVersion ?? string.Empty
        };

        var payload = new Message
        {
            Type = MessageTypes.Login,
            Login = login,
            Content = JObject.FromObject(dto)
        };

        var result = await SendMessageAsync(payload, MessageTypes.LoginOk);
        if (result.Type == MessageTypes.LoginOk)
        {
            // An error text inside a LoginOk reply turns it into a failure.
            var error = result.Content[MessageContentKeys.ErrorMessage]?.ToString();
            if (!string.IsNullOrEmpty(error))
                return (false, null!, null!, null!, error, DeviceType.Unknown);

            var user = result.Content[MessageContentKeys.User]?.ToObject<User>();
            if (user == null)
                return (false, null!, null!, null!, MessageErrorDescriptions.ErrorReceivingUser, DeviceType.Unknown);

            // The null-forgiving operator only hides the case of a missing token, which still
            // yields null.
            var token = result.Content[MessageContentKeys.AccessToken]?.ToString()!;
            var processingResult = result.Content[MessageContentKeys.ProcessingResult]?.ToObject<ProcessingResult>() ?? new ProcessingResult();
            var deviceType = result.Content[MessageContentKeys.DeviceType]?.ToObject<DeviceType>() ?? DeviceType.Unknown;

            // The header is set only after a full success, so a failed login leaves the previous
            // Authorization header in place.
            Client.DefaultRequestHeaders.Authorization =
                new System.Net.Http.Headers.AuthenticationHeaderValue(Constants.AuthScheme, token);
            return (true, user, token, processingResult, null!, deviceType);
        }

        return (false, null!, null!, null!, result.Content?[MessageContentKeys.ErrorMessage]?.ToString()
                                            ?? MessageErrorDescriptions.UnknownErrorType, DeviceType.Unknown);
    }

    /// <summary>
    /// Sends the current hardware fields and succeeds only on an UnregisterHardwareOk reply.
    /// </summary>
    public async Task<(bool Success, string ErrorMessage)> UnregisterHardwareAsync(string token, string login)
    {
        var result = await SendWithTokenAsync(token, login, MessageTypes.UnregisterHardware, HardwareContent(), MessageTypes.UnregisterHardwareOk);
        return result.Type == MessageTypes.UnregisterHardwareOk
            ? (true, null!)
            : (false, ErrorOf(result));
    }

    /// <summary>
    /// The device type comes from the reply and is Unknown when the key is absent.
    /// </summary>
    public async Task<(bool Success, DeviceType DeviceType, string ErrorMessage)> DeactivateSecondaryDeviceAsync(string token, string login)
    {
        var result = await SendWithTokenAsync(token, login, MessageTypes.DeactivateSecondaryDevice, HardwareContent(), MessageTypes.DeactivateSecondaryDeviceOk);
        if (result.Type == MessageTypes.DeactivateSecondaryDeviceOk)
            return (true, result.Content[MessageContentKeys.DeviceType]?.ToObject<DeviceType>() ?? DeviceType.Unknown, null!);

        return (false, DeviceType.Unknown, ErrorOf(result));
    }

    /// <summary>
    /// Sends empty content; only the reply type decides the outcome.
    /// </summary>
    public async Task<(bool Success, string ErrorMessage)> ResetSessionAsync(string token, string login)
    {
        var result = await SendWithTokenAsync(token, login, MessageTypes.ResetSession, new JObject(), MessageTypes.ResetSessionOk);
        return result.Type == MessageTypes.ResetSessionOk
            ? (true, null!)
            : (false, ErrorOf(result));
    }

    /// <summary>
    /// Sends the hardware fields and succeeds only on a ReportOk reply.
    /// </summary>
    public async Task<(bool Success, string ErrorMessage)> ReportVirtualMachineAsync(string token, string login)
    {
        var result = await SendWithTokenAsync(token, login, MessageTypes.ReportVirtualMachine, HardwareContent(), MessageTypes.ReportOk);
        return result.Type == MessageTypes.ReportOk
            ? (true, null!)
            : (false, ErrorOf(result));
    }

    /// <summary>
    /// The module list is required: a ModulesOk reply without it fails with ErrorReceivingModules.
    /// Missing update info instead becomes a new ModuleUpdateInfo, whose Modules list stays null.
    /// </summary>
    public async Task<(bool Success, List<Module> Modules, ModuleUpdateInfo UpdateInfo, string ErrorMessage)> GetModulesAsync(string token, string login)
    {
        var result = await SendWithTokenAsync(token, login, MessageTypes.GetModules, new JObject(), MessageTypes.ModulesOk);
        if (result.Type == MessageTypes.ModulesOk)
        {
            var modules = result.Content[MessageContentKeys.Modules]?.ToObject<List<Module>>();
            if (modules == null)
                return (false, null!, null!, MessageErrorDescriptions.ErrorReceivingModules);

            var updateInfo = result.Content[MessageContentKeys.ModuleUpdateInfo]?.ToObject<ModuleUpdateInfo>() ?? new ModuleUpdateInfo();
            return (true, modules, updateInfo, null!);
        }

        return (false, null!, null!, ErrorOf(result));
    }

    /// <summary>
    /// The three processing wrappers differ only in the message type they send, and all of them
    /// expect ProcessingOk.
    /// </summary>
    public Task<(bool IsSuccessful, ProcessingResult ProcessingResult, string ErrorMessage)>
        UploadFirmwareAsync(string token, string login, ProcessingResult processingResult) =>
        SendProcessingAsync(token, login, MessageTypes.UploadFile, processingResult);

    public Task<(bool IsSuccessful, ProcessingResult ProcessingResult, string ErrorMessage)>
        ProcessFirmwareAsync(string token, string login, ProcessingResult processingResult) =>
        SendProcessingAsync(token, login, MessageTypes.ProcessFile, processingResult);

    public Task<(bool IsSuccessful, ProcessingResult ProcessingResult, string ErrorMessage)>
        ExecuteSaveFileAsync(string token, string login, ProcessingResult processingResult) =>
        SendProcessingAsync(token, login, MessageTypes.SaveFile, processingResult);

    private async Task<(bool IsSuccessful, ProcessingResult ProcessingResult, string ErrorMessage)>
        SendProcessingAsync(string token, string login, string type, ProcessingResult processingResult)
    {
        // The whole ProcessingResult is serialized under a single key, unlike
        // ExecuteAndTransmitFileProcessingAsync, which picks out fields.
        var content = new JObject { [MessageContentKeys.ProcessingResult] = JObject.FromObject(processingResult) };
        var result = await SendWithTokenAsync(token, login, type, content, MessageTypes.ProcessingOk);
        if (result.Type == MessageTypes.ProcessingOk)
        {
            // A reply missing the result, or holding a JSON null for it, yields
            // ErrorReceivingModifiedBinaryFile.
            var processed = result.Content[MessageContentKeys.ProcessingResult]?.ToObject<ProcessingResult>();
            return processed != null
                ? (true, processed, null!)
                : (false, null!, MessageErrorDescriptions.ErrorReceivingModifiedBinaryFile);
        }

        return (false, null!, ErrorOf(result));
    }

    /// <summary>
    /// Each call overwrites the shared client's Authorization header before posting, so the last
    /// token set is the one any later request sends.
    /// </summary>
    private Task<Message> SendWithTokenAsync(string token, string login, string type, JObject content, string expectedType)
    {
        Client.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue(Constants.AuthScheme, token);

        // SendMessageAsync catches exceptions and returns them as ErrorMessage envelopes, so
        // callers get a reply rather than an exception.
        return SendMessageAsync(new Message { Type = type, Login = login, Content = content }, expectedType);
    }

    /// <summary>
    /// Falls back to UnknownErrorType when the reply has no error text.
    /// </summary>
    private static string ErrorOf(Message reply) =>
        reply.Content?[MessageContentKeys.ErrorMessage]?.ToString() ?? MessageErrorDescriptions.UnknownErrorType;
}
