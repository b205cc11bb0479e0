using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Management;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.Utils;

namespace PritaTia.Services
{
    /// <summary>
    /// Holds the signed-in session (user, access token, device type) and runs every server call of
    /// the session through ApiService with that token and login. A successful sign-in hands an
    /// update the server offers to the update service and (re)starts the checks (notification
    /// polling) that StopChecks ends.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        private readonly HttpClient _httpClient;
        private readonly ApiService _apiService = null!;
        private readonly IUpdateService _updateService = null!;
        private readonly IDialogService _dialogService = null!;
        private bool _checksStopped;
        private string _login = string.Empty;
        private string _password = string.Empty;
        private ProcessingResult? _currentProcessingResult;

        public AuthenticationService(HttpClient httpClient)
        {
            // The HttpClient is supplied by the caller, which owns its lifetime; this class never
            // disposes it.
            _httpClient = httpClient;
        }

        public AuthenticationService(ApiService apiService, IUpdateService updateService, IDialogService dialogService)
            : this(apiService.Client)
        {
            _apiService = apiService;
            _updateService = updateService;
            _dialogService = dialogService;
        }

        public User? CurrentUser { get; private set; }

        /// <summary>The access token the sign-in returned; null while nobody is signed in.</summary>
        public string? AccessToken { get; private set; }

        /// <summary>The device type the sign-in returned (primary or secondary PC).</summary>
        public DeviceType CurrentDeviceType { get; private set; } = DeviceType.Unknown;

        public string ResellerName => CurrentUser?.Reseller ?? string.Empty;

        /// <summary>True while signed in and the checks run; StopChecks turns it off.</summary>
        public bool CanPollNotifications => AccessToken != null && !_checksStopped;

        public async Task<(bool Success, string? ErrorMessage)> AuthenticateAsync(string login, string password)
        {
            var (success, user, token, processingResult, errorMessage, deviceType) = await _apiService.AuthenticateAsync(login, password);
            if (!success)
                return (false, errorMessage);

            CurrentUser = user;
            AccessToken = token;
            CurrentDeviceType = deviceType;
            _login = login;
            _password = password;

            if (processingResult != null && processingResult.UpdateAvailable)
                await _updateService.ProcessUpdateAsync(processingResult);

            _checksStopped = false;
            return (true, null);
        }

        public Task<(bool Success, string? ErrorMessage)> LoginAsync(string login, string password) => AuthenticateAsync(login, password);

        public Task<(bool Success, string? ErrorMessage)> ProcessPairAsync(string login, string password) => AuthenticateAsync(login, password);

        /// <summary>Signs in again with the credentials of the current session.</summary>
        public Task<(bool Success, string? ErrorMessage)> RefreshAsync() => AuthenticateAsync(_login, _password);

        public async Task<(bool Success, string? ErrorMessage)> ResetSessionAsync()
        {
            return await _apiService.ResetSessionAsync(AccessToken!, _login);
        }

        public async Task<(bool Success, List<Module> Modules, ModuleUpdateInfo UpdateInfo, string? ErrorMessage)> GetModulesAsync()
        {
            return await _apiService.GetModulesAsync(AccessToken!, _login);
        }

        public Task<(bool Success, List<Module> Modules, ModuleUpdateInfo UpdateInfo, string? ErrorMessage)> CheckForModuleUpdates() => GetModulesAsync();

        public async Task<(bool Success, ProcessingResult ProcessingResult, string? ErrorMessage)> UploadFirmwareAsync(ProcessingResult processingResult)
        {
            var result = await _apiService.UploadFirmwareAsync(AccessToken!, _login, processingResult);
            if (result.IsSuccessful)
                _currentProcessingResult = result.ProcessingResult;
            return result;
        }

        public async Task<(bool Success, ProcessingResult ProcessingResult, string? ErrorMessage)> ProcessFirmwareAsync(ProcessingResult processingResult)
        {
            var result = await _apiService.ProcessFirmwareAsync(AccessToken!, _login, processingResult);
            if (result.IsSuccessful)
                _currentProcessingResult = result.ProcessingResult;
            return result;
        }

        public async Task<(bool Success, ProcessingResult ProcessingResult, string? ErrorMessage)> ExecuteSaveFileAsync(ProcessingResult processingResult)
        {
            return await _apiService.ExecuteSaveFileAsync(AccessToken!, _login, processingResult);
        }

        public async Task<(bool Success, string? ErrorMessage)> ReportCurrentSessionAsync()
        {
            return await _apiService.ReportVirtualMachineAsync(AccessToken!, _login);
        }

        public async Task<(bool Success, string? ErrorMessage)> UnregisterHardwareAsync()
        {
            return await _apiService.UnregisterHardwareAsync(AccessToken!, _login);
        }

        public async Task<(bool Success, DeviceType DeviceType, string? ErrorMessage)> DeactivateSecondaryDeviceAsync()
        {
            var result = await _apiService.DeactivateSecondaryDeviceAsync(AccessToken!, _login);
            if (result.Success)
            {
                CurrentDeviceType = result.DeviceType;
                if (CurrentUser != null)
                    CurrentUser.IsSecondaryDeviceActive = false;
            }
            return result;
        }

        /// <summary>
        /// Opens a support ticket for the file of the current session with the phone number the
        /// user gave; Number is the new ticket's number.
        /// </summary>
        public async Task<(bool Success, string? Number, string? Error)> AskSupportAsync(string phone)
        {
            return await _apiService.CreateTicketAsync(AccessToken!, phone, _currentProcessingResult);
        }

        public async Task<(bool Success, List<TicketItem> Tickets, string? Error)> GetTicketsAsync()
        {
            return await _apiService.GetTicketsAsync(AccessToken!);
        }

        /// <summary>The messages of one ticket; an empty list when they cannot be had.</summary>
        public async Task<List<TicketMessage>> GetTicketMessagesAsync(string ticketId)
        {
            var (success, messages, _) = await _apiService.GetTicketThreadAsync(AccessToken!, ticketId);
            return success && messages != null ? messages : new List<TicketMessage>();
        }

        public async Task<(bool Success, string? Error)> ReplyToTicketAsync(string ticketId, string text)
        {
            return await _apiService.ReplyTicketAsync(AccessToken!, ticketId, text);
        }

        public async Task<(bool Success, string? Error)> MarkTicketReadAsync(string ticketId)
        {
            return await _apiService.MarkTicketReadAsync(AccessToken!, ticketId);
        }

        public async Task<(bool Success, string? Error)> CloseTicketAsync(string ticketId)
        {
            return await _apiService.CloseTicketAsync(AccessToken!, ticketId);
        }

        /// <summary>
        /// Notifications newer than the cursor; a 401 answer comes back with the error
        /// MessageErrorDescriptions.Unauthorized.
        /// </summary>
        public async Task<(bool Success, NotificationsResult? Result, string? Error)> GetNotificationsAsync(long since)
        {
            return await _apiService.GetNotificationsAsync(AccessToken!, since);
        }

        public Task<bool> IsServerReachableAsync() => _apiService.ServerConnection.IsServerReachableAsync();

        /// <summary>
        /// The session's heartbeat to the key service, sent before the file of a module is saved or
        /// reported. The key service's heartbeat carries the session token only, not the method name.
        /// </summary>
        public async Task<(bool Success, string? Error)> SendMethodHeartbeatAsync(string methodName)
        {
            return await _apiService.HeartbeatAsync(AccessToken!);
        }

        /// <summary>Stops the checks (notification polling) until the next sign-in.</summary>
        public void StopChecks()
        {
            _checksStopped = true;
        }
    }
}
