/*
 * Queues an action on the dispatcher's thread and returns the pending operation without waiting
 * for it to run.
 */
using System;
using System.Windows.Threading;

internal static class DispatcherInvoker
{
	public static DispatcherOperation InvokeAsyncAction(Dispatcher dispatcher, Action action)
	{
		return dispatcher.InvokeAsync(action);
	}
}
