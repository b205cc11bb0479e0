/*
 * Handles the DTC box login and the sending back of an executed file's result. Each method puts
 * the given token on the shared client's Authorization header, posts one envelope through
 * SendMessageAsync, and turns the reply into a success flag, a payload and an error text.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using PritaTia.Models;
using PritaTia.Helpers;

namespace PritaTia.Services;

public partial class ApiService
{
    /// <summary>
    /// Succeeds only on an OkDTCBox reply that carries no error text. The token is then read from
    /// the reply and is null if its key is absent.
    /// </summary>
    public async Task<(bool IsSuccessful, string AccessToken, string ErrorMessage)> AuthenticateDtcBoxAsync(string token, string login)
    {
        // This default header is shared, so every later request this client sends carries this
        // token, not just this one.
        Client.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

        // The hardware fields are collected fresh on each call, in the same shape HardwareContent
        // builds.
        var hw = HardwareInfoHelper.GetHardwareInfo();
        var payload = new Message
        {
            Type    = MessageTypes.AuthenticateDTCBox,
            Login   = login,
            Content = JObject.FromObject(new { HardwareInfo = new { WindowsSerialNumber = hw.WindowsSerial, SSDSerialNumber = hw.SSDSerial, CPUSerialNumber = hw.CPUSerial, MotherboardSerialNumber = hw.MotherboardSerial, ComputerName = hw.ComputerName, BuildVersion = hw.BuildVersion } }),
        };

        var result = await SendMessageAsync(payload, MessageTypes.OkDTCBox);
        if (result.Type == MessageTypes.OkDTCBox)
        {
            // An OkDTCBox reply can still carry an error text, and that text takes precedence over
            // any token.
            var error = result.Content[MessageContentKeys.ErrorMessage]?.ToString();
            if (!string.IsNullOrEmpty(error))
                return (false, null!, error);

            return (true, result.Content[MessageContentKeys.AccessToken]?.ToString()!, null!);
        }

        // Any other reply type ends here, including the ErrorMessage envelope that
        // SendMessageAsync builds for a failed call. Its error text is returned, or
        // UnknownErrorType if there is none.
        return (false, null!, result.Content?[MessageContentKeys.ErrorMessage]?.ToString()
                              ?? MessageErrorDescriptions.UnknownErrorType);
    }

    public async Task<(bool IsSuccessful, ProcessingResult ProcessingResult, string ErrorMessage)>
        ExecuteAndTransmitFileProcessingAsync(string token, string login, ProcessingResult processingResult)
    {
        Client.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

        // Only the listed fields of processingResult are sent; any other members are left out of
        // the content.
        var payload = new Message
        {
            Type  = MessageTypes.SendFileExecuted,
            Login = login,
            Content = JObject.FromObject(new
            {
                ProcessingResult = new
                {
                    processingResult.FileName,
                    processingResult.FeaturesExecuted,
                    processingResult.DtcOnlyExecuted,
                    processingResult.Features,
                    processingResult.FeaturesFound,
                    processingResult.LstDtcsSelected,
                    processingResult.ProcFlags,
                    processingResult.ErrorMessage
                }
            })
        };

        var result = await SendMessageAsync(payload, MessageTypes.ProcessingOk);
        if (result.Type == MessageTypes.ProcessingOk)
        {
            // A ProcessingOk reply without a ProcessingResult falls through to that reply's own
            // error text.
            if (result.Content[MessageContentKeys.ProcessingResult] != null)
            {
                // A JSON null under the key is not C# null, but it deserializes to null and is
                // then reported as ErrorReceivingModifiedBinaryFile.
                var unlocked = result.Content[MessageContentKeys.ProcessingResult]?.ToObject<ProcessingResult>();
                return unlocked != null
                    ? (true, unlocked, null!)
                    : (false, null!, MessageErrorDescriptions.ErrorReceivingModifiedBinaryFile);
            }

            return (false, null!, result.Content[MessageContentKeys.ErrorMessage]?.ToString()
                                  ?? MessageErrorDescriptions.UnknownErrorType);
        }

        // SendMessageAsync gives every reply a Content object, so this index needs no null check.
        return (false, null!, result.Content[MessageContentKeys.ErrorMessage]?.ToString()
                              ?? MessageErrorDescriptions.UnknownErrorType);
    }
}
