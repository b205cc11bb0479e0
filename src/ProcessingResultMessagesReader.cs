/*
 * Returns the list of message strings carried by a processing result.
 */
using System.Collections.Generic;
using PritaTia.Models;

internal static class ProcessingResultMessagesReader
{
	public static List<string> GetMessages(ProcessingResult result)
	{
		return result.Messages;
	}
}
