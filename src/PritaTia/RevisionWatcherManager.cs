using System.Threading;

namespace PritaTia
{
    /// <summary>
    /// Holds the cancellation token of the application's background watchers; the exit handler
    /// cancels and disposes it.
    /// </summary>
    public sealed class RevisionWatcherManager
    {
        public static RevisionWatcherManager Instance { get; } = new RevisionWatcherManager();

        private CancellationTokenSource? _tokenSource = new CancellationTokenSource();

        private RevisionWatcherManager()
        {
        }

        public void StopAndCleanupToken()
        {
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }
    }
}
