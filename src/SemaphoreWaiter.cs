/*
 * Returns a task that completes once the semaphore grants the caller one entry.
 */
using System.Threading;
using System.Threading.Tasks;

internal static class SemaphoreWaiter
{
	public static Task WaitAsyncTask(SemaphoreSlim semaphore)
	{
		return semaphore.WaitAsync();
	}
}
