/*
 * Exercises support tickets against the in-process server shared through ServerFixture. A helper
 * signs in, uploads a small processing result and asks for support, then returns the new ticket
 * number. One test finds that ticket in the list with its method name. The other drives
 * TicketThreadViewModel to load the thread and send a reply, then checks that the message count
 * grows by one and the ticket is no longer unread.
 */
using System.Text;
using PritaTia.Models;
using PritaTia.Services;
using PritaTia.ViewModels;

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
        // The upload comes before AskSupportAsync so there is a loaded file for the ticket to
        // refer to.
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
        // The server is shared across tests, so the list is filtered by this ticket's number.
        var ticket = Assert.Single(tickets, t => t.Number == number);
        Assert.Equal("DCM35_V1", ticket.MethodName);
    }

    [Fact]
    public async Task ThreadDialogsViewModel_ShowsTheThreadMarksItReadAndSendsTheReply()
    {
        var (auth, number) = await SignInWithTicketAsync();
        // Reading the server record first shows the ticket starts unread, so the final check
        // proves that loading or replying cleared the flag.
        Assert.True(server.Data.Tickets.Single(t => t.Number == number).IsUnread);
        var thread = new TicketThreadViewModel(auth, number);

        await thread.LoadAsync();
        var shown = thread.Messages.Count;
        thread.ReplyText = "The car starts again.";
        await thread.SendReplyCommand.ExecuteAsync(null);

        Assert.True(shown > 0);
        Assert.Null(thread.ErrorMessage);
        Assert.Equal(shown + 1, thread.Messages.Count);
        Assert.Contains(thread.Messages, m => m.Text == "The car starts again.");
        var (_, tickets, _) = await auth.GetTicketsAsync();
        Assert.False(tickets.Single(t => t.Number == number).IsUnread);
    }
}
