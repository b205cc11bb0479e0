using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using PritaTia.Services;

namespace PritaTia.Services
{
}
