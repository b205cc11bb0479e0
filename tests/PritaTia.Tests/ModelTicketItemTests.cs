/*
 * Table-driven checks of the display strings TicketItem derives: the list title, the state string
 * and the status label, each case giving the inputs and the text expected.
 */
using PritaTia.Models;

namespace PritaTia.Tests;

/// <summary>How a ticket is titled and which state and status it shows in the ticket list.</summary>
public class ModelTicketItemTests
{
    [Theory]
    [InlineData("Nissan", "16LS04", "M7", "T-1", "Nissan - 16LS04 - M7")]
    [InlineData("Nissan", "16LS04", "", "T-1", "Nissan - 16LS04")]
    [InlineData("", "16LS04", "M7", "T-1", "T-1")]
    public void DisplayTitle_UsesBrandAndMethodElseTheNumber(string brand, string method, string ecu, string number, string expected)
    {
        var ticket = new TicketItem { Brand = brand, MethodName = method, Ecu = ecu, Number = number };

        Assert.Equal(expected, ticket.DisplayTitle);
    }

    [Theory]
    [InlineData(false, "accepted", false, "Checked=false")]
    [InlineData(true, "", true, "Outcome=true")]
    [InlineData(true, "", false, "Outcome=undefined")]
    public void State_FollowsCheckedAndAnswer(bool isChecked, string outcome, bool hasFirmware, string expected)
    {
        var ticket = new TicketItem { Checked = isChecked, Outcome = outcome, HasFirmware = hasFirmware };

        Assert.Equal(expected, ticket.State);
    }

    [Theory]
    [InlineData("Rejected", false, "Not Accepted")]
    [InlineData("DONE", false, "Accepted")]
    [InlineData("processing", false, "Processing")]
    [InlineData("", true, "Checked")]
    [InlineData("whatever", false, "Pending")]
    public void StatusText_MapsTheOutcome(string outcome, bool isChecked, string expected)
    {
        var ticket = new TicketItem { Outcome = outcome, Checked = isChecked };

        Assert.Equal(expected, ticket.StatusText);
    }
}
