/*
 * Sets the MessageType of a message dialog from the services enum.
 */
using PritaTia.Views;

internal static class MessageDialogTypeWriter
{
	public static void SetMessageType(MessageDialog dialog, PritaTia.Services.MessageType value)
	{
		dialog.MessageType = value;
	}
}
