using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Management;
using PritaTia.Services;
using PritaTia.Utils;

namespace PritaTia.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly HttpClient _httpClient;

        public AuthenticationService(HttpClient httpClient)
        {
            // The HttpClient is supplied by the caller, which owns its lifetime; this class never
            // disposes it.
            _httpClient = httpClient;
        }
    }
}
