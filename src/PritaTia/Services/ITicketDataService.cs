/*
 * Ticket data contract; declares no members.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using PritaTia.Utils;

namespace PritaTia.Services
{
    public interface ITicketDataService
    {
    }
}
