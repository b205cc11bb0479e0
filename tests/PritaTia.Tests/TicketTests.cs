using System.Text;
using PritaTia.Models;
using PritaTia.Services;

namespace PritaTia.Tests;

/// <summary>Support tickets through AuthenticationService against the stand-in server.</summary>
[Collection("Server")]
public class TicketTests
{
    private readonly ServerFixture server;

    public TicketTests(ServerFixture server)
    {
        this.server = server;
    }

    private static async Task<(AuthenticationService Auth, string Number)> SignInWithTicketAsync()
    {
        var auth = await AuthenticationServiceTests.SignInAsync("demo", "demo123");
        var upload = await auth.UploadFirmwareAsync(new ProcessingResult { FileName = "ecu.bin", MethodName = "DCM35_V1", OriFile = Encoding.ASCII.GetBytes("DPF") });
        Assert.True(upload.Success, upload.ErrorMessage);
        var (success, number, error) = await auth.AskSupportAsync("+34 600 000 000");
        Assert.True(success, error);
        return (auth, number!);
    }

    [Fact]
    public async Task AskSupport_CreatesATicketForTheLoadedFile_ThatTheListShows()
    {
        var (auth, number) = await SignInWithTicketAsync();

        var (success, tickets, error) = await auth.GetTicketsAsync();

        Assert.True(success, error);
        var ticket = Assert.Single(tickets, t => t.Number == number);
        Assert.Equal("DCM35_V1", ticket.MethodName);
    }

    [Fact]
    public async Task Reply_IsAddedToTheTicketsThread()
    {
        var (auth, number) = await SignInWithTicketAsync();
        var before = await auth.GetTicketMessagesAsync(number);

        var (success, error) = await auth.ReplyToTicketAsync(number, "The car starts again.");

        Assert.True(success, error);
        var after = await auth.GetTicketMessagesAsync(number);
        Assert.Equal(before.Count + 1, after.Count);
        Assert.Contains(after, m => m.Text == "The car starts again.");
    }

    [Fact]
    public async Task MarkRead_ClearsTheTicketsUnreadFlag()
    {
        var (auth, number) = await SignInWithTicketAsync();
        Assert.True(server.Data.Tickets.Single(t => t.Number == number).IsUnread);

        var (success, error) = await auth.MarkTicketReadAsync(number);

        Assert.True(success, error);
        var (_, tickets, _) = await auth.GetTicketsAsync();
        Assert.False(tickets.Single(t => t.Number == number).IsUnread);
    }
}
