// Stand-in for the backend's REST services (Bearer token from the sign-in): device key activation
// (always refused), heartbeat, notifications since a cursor and support tickets.
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer;

public static class RestEndpoints
{
    private static IResult Json(object value, int status = StatusCodes.Status200OK) =>
        Results.Content(JsonConvert.SerializeObject(value), "application/json", null, status);

    private static IResult Fail(string error, int status) => Json(new { error }, status);

    private static async Task<JObject> BodyAsync(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = await reader.ReadToEndAsync();
        try
        {
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
        }
        catch (JsonException)
        {
            return new JObject();
        }
    }

    public static void Map(WebApplication app, ServerData data)
    {
        Session? Authorized(HttpRequest request)
        {
            lock (data.Sync)
            {
                var session = data.FindSession(MessageEndpoint.BearerToken(request));
                if (session != null)
                    session.LastSeenUtc = DateTime.UtcNow;
                return session;
            }
        }

        TicketRecord? OwnTicket(Session session, string number) =>
            data.Tickets.FirstOrDefault(t => t.Login.Equals(session.Login, StringComparison.OrdinalIgnoreCase)
                                             && (t.Number == number || t.Id.ToString() == number));

        app.MapPost("/api/keys/activate", () =>
            Fail("Device key activation is not available for this account.", StatusCodes.Status403Forbidden));

        app.MapPost("/api/heartbeat", (HttpRequest request) =>
            Authorized(request) == null ? Fail("Unauthorized", StatusCodes.Status401Unauthorized) : Json(new { ok = true }));

        app.MapGet("/api/notifications", (HttpRequest request, long? since) =>
        {
            var session = Authorized(request);
            if (session == null) return Fail("Unauthorized", StatusCodes.Status401Unauthorized);
            lock (data.Sync)
            {
                var items = data.Notifications
                    .Where(n => n.Login.Equals(session.Login, StringComparison.OrdinalIgnoreCase) && n.Id > (since ?? 0))
                    .OrderBy(n => n.Id)
                    .ToList();
                return Json(new { Data = items, Count = items.Count });
            }
        });

        app.MapPost("/api/tickets", async (HttpRequest request) =>
        {
            var session = Authorized(request);
            if (session == null) return Fail("Unauthorized", StatusCodes.Status401Unauthorized);
            var body = await BodyAsync(request);
            var phone = ((string?)body["Phone"] ?? string.Empty).Trim();
            if (phone.Length == 0) return Fail("A phone number is required.", StatusCodes.Status400BadRequest);

            TicketRecord ticket;
            lock (data.Sync)
            {
                var id = data.NextId();
                ticket = new TicketRecord
                {
                    Id = id,
                    Number = $"T{id}",
                    Login = session.Login,
                    Phone = phone,
                    MethodName = (string?)body["MethodName"] ?? string.Empty,
                    FirmwareFileName = (string?)body["FileName"] ?? string.Empty,
                    HasFirmware = !string.IsNullOrEmpty((string?)body["FileName"]),
                    CreatedUtc = DateTime.UtcNow
                };
                data.Tickets.Add(ticket);
                data.AddMessage(ticket, session.Login, $"Support requested, phone {phone}");
            }
            data.AddSupportMessage(ticket, $"Ticket {ticket.Number} received. Support will call {phone}.");
            return Json(new { ticket.Number, ticket.Id, Message = $"Ticket {ticket.Number} created." });
        });

        app.MapGet("/api/tickets", (HttpRequest request) =>
        {
            var session = Authorized(request);
            if (session == null) return Fail("Unauthorized", StatusCodes.Status401Unauthorized);
            lock (data.Sync)
                return Json(data.Tickets.Where(t => t.Login.Equals(session.Login, StringComparison.OrdinalIgnoreCase))
                    .OrderByDescending(t => t.CreatedUtc).ToList());
        });

        app.MapGet("/api/tickets/{number}/messages", (HttpRequest request, string number) =>
        {
            var session = Authorized(request);
            if (session == null) return Fail("Unauthorized", StatusCodes.Status401Unauthorized);
            lock (data.Sync)
            {
                var ticket = OwnTicket(session, number);
                if (ticket == null) return Fail($"Ticket {number} not found.", StatusCodes.Status404NotFound);
                return Json(data.TicketMessages.Where(m => m.TicketId == ticket.Id).OrderBy(m => m.Id).ToList());
            }
        });

        app.MapPost("/api/tickets/{number}/messages", async (HttpRequest request, string number) =>
        {
            var session = Authorized(request);
            if (session == null) return Fail("Unauthorized", StatusCodes.Status401Unauthorized);
            var text = ((string?)(await BodyAsync(request))["Text"] ?? string.Empty).Trim();
            lock (data.Sync)
            {
                var ticket = OwnTicket(session, number);
                if (ticket == null) return Fail($"Ticket {number} not found.", StatusCodes.Status404NotFound);
                if (text.Length == 0) return Fail("The message is empty.", StatusCodes.Status400BadRequest);
                return Json(data.AddMessage(ticket, session.Login, text));
            }
        });

        app.MapPost("/api/tickets/{number}/read", (HttpRequest request, string number) =>
        {
            var session = Authorized(request);
            if (session == null) return Fail("Unauthorized", StatusCodes.Status401Unauthorized);
            lock (data.Sync)
            {
                var ticket = OwnTicket(session, number);
                if (ticket == null) return Fail($"Ticket {number} not found.", StatusCodes.Status404NotFound);
                ticket.IsUnread = false;
                return Json(new { ok = true });
            }
        });
    }
}
