/*
 * Drives single polls of NotificationPollerService against the test server, adding records
 * straight to its ServerData under the Sync lock. The tests cover which notifications are raised
 * and how the saved cursor moves, the unread ticket count, and a token the server no longer knows.
 * They also cover the unavailable and available events across a server that is stopped and started
 * again on the same port. The notification cursor lives in persisted settings shared by all tests,
 * so the cursor test sets it before use.
 */
using PritaTia.Models;
using PritaTia.Services;
using StandInServer;

namespace PritaTia.Tests;

/// <summary>One poll of NotificationPollerService (PollNowAsync) against the stand-in server.</summary>
[Collection("Server")]
public class NotificationPollerTests
{
    private readonly ServerFixture server;

    public NotificationPollerTests(ServerFixture server)
    {
        this.server = server;
    }

    /// <summary>
    /// The id comes from NextId, so it is above any cursor taken earlier. The list is changed under
    /// Sync, as ServerData's own methods do.
    /// </summary>
    private NotificationRecord AddNotification(bool fromSupport)
    {
        var item = new NotificationRecord
        {
            Id = server.Data.NextId(),
            Login = "demo",
            Title = "Ticket",
            Text = fromSupport ? "Answer from support" : "My own message",
            IsFromSupport = fromSupport,
            CreatedUtc = DateTime.UtcNow
        };
        lock (server.Data.Sync)
            server.Data.Notifications.Add(item);
        return item;
    }

    [Fact]
    public async Task Poll_RaisesOnlySupportItems_AndSavesTheCursorAtTheLastOne()
    {
        var auth = await AuthenticationServiceTests.SignInAsync("demo", "demo123");
        // A fresh id used as the cursor puts every older notification, including those left by
        // other tests, behind it, so only the two added below are new.
        Properties.Settings.Default.LastNotificationCursor = server.Data.NextId();
        var support = AddNotification(fromSupport: true);
        AddNotification(fromSupport: false);
        var poller = new NotificationPollerService(auth);
        List<NotificationItem>? received = null;
        poller.NotificationsReceived += (_, items) => received = items;

        await poller.PollNowAsync();

        Assert.NotNull(received);
        var item = Assert.Single(received!);
        Assert.Equal(support.Id, item.Id);
        // The cursor stops at the support item, not at the user's own message added after it. The
        // test expects a new Settings instance to read the same value, so the cursor must have
        // been persisted.
        Assert.Equal(support.Id, Properties.Settings.Default.LastNotificationCursor);
        Assert.Equal(support.Id, new Properties.Settings().LastNotificationCursor);
    }

    [Fact]
    public async Task Poll_WithOpenTickets_ReportsTheUnreadTicketCount()
    {
        var auth = await AuthenticationServiceTests.SignInAsync("demo", "demo123");
        // The expected count is read from the server, so it also includes unread demo tickets left
        // by other tests; the test needs it to match and to be above zero.
        var (created, _, error) = await auth.AskSupportAsync("+34 600 000 001");
        Assert.True(created, error);
        var poller = new NotificationPollerService(auth) { HasOpenTickets = true };
        int? unread = null;
        poller.UnreadTicketsChanged += (_, count) => unread = count;

        await poller.PollNowAsync();

        Assert.Equal(server.Data.Tickets.Count(t => t.Login == "demo" && t.IsUnread), unread);
        Assert.True(unread > 0);
    }

    [Fact]
    public async Task Poll_WithARefusedToken_RaisesAuthenticationLost()
    {
        var auth = await AuthenticationServiceTests.SignInAsync("demo", "demo123");
        // Removing the session on the server makes its token unknown there, which the poller must
        // report as AuthenticationLost.
        lock (server.Data.Sync)
            server.Data.Sessions.Remove(auth.AccessToken!);
        var poller = new NotificationPollerService(auth);
        var lost = false;
        poller.AuthenticationLost += (_, _) => lost = true;

        await poller.PollNowAsync();

        Assert.True(lost);
    }

    [Fact]
    public async Task Poll_RaisesServerUnavailableOnce_AndServerAvailableWhenItAnswersAgain()
    {
        // This test runs its own server on a free port, so it can stop and restart it without
        // touching the fixture's server.
        var url = $"http://127.0.0.1:{ServerFixture.FreePort()}";
        var first = ServerProgram.Build(new[] { "--urls", url });
        await first.StartAsync();
        var api = new ApiService();
        api.Client.BaseAddress = new Uri(url + "/");
        var auth = new AuthenticationService(api, new UpdateService(null!), null!);
        var (success, error) = await auth.AuthenticateAsync("demo", "demo123");
        Assert.True(success, error);
        // The session is copied out of the first server, because the second one starts with no
        // sessions in memory and would not know the token otherwise.
        var session = ((ServerData)first.Services.GetService(typeof(ServerData))!).Sessions[auth.AccessToken!];
        await first.StopAsync();
        await first.DisposeAsync();

        var poller = new NotificationPollerService(auth);
        int unavailable = 0, available = 0;
        poller.ServerUnavailable += (_, _) => unavailable++;
        poller.ServerAvailable += (_, _) => available++;

        // Two failed polls must raise ServerUnavailable only once, so the event marks the change
        // to unavailable rather than each failure.
        await poller.PollNowAsync();
        await poller.PollNowAsync();
        Assert.Equal(1, unavailable);
        Assert.Equal(0, available);

        var second = ServerProgram.Build(new[] { "--urls", url });
        ((ServerData)second.Services.GetService(typeof(ServerData))!).Sessions[session.Token] = session;
        await second.StartAsync();
        try
        {
            // One successful poll after the failures must raise ServerAvailable once; the finally
            // block stops the server even if the poll throws.
            await poller.PollNowAsync();
        }
        finally
        {
            await second.StopAsync();
            await second.DisposeAsync();
        }
        Assert.Equal(1, available);
    }
}
