/*
 * Keeps the application to one instance per user session. The first start takes a named mutex and
 * listens on a named pipe; a later start finds the mutex taken, and ActivateFirstInstance sends one
 * byte through the pipe, upon which the first instance raises SingleInstanceGuard.ActivationRequested
 * on its UI thread so its window comes forward.
 */
using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace PritaTia
{
    public sealed class SingleInstanceManager
    {
        private static readonly string InstanceName = "PritaTia.SingleInstance." + Environment.UserName;

        public static SingleInstanceManager Instance { get; } = new SingleInstanceManager();

        private Mutex? _instanceMutex;
        private SynchronizationContext? _uiContext;

        private SingleInstanceManager()
        {
        }

        /// <summary>
        /// True when this start is the first instance: it keeps the mutex and starts listening for
        /// later starts. False at once, without waiting, when another instance already runs.
        /// </summary>
        public bool TryClaimFirstInstance()
        {
            var mutex = new Mutex(true, InstanceName, out var createdNew);
            if (!createdNew)
            {
                mutex.Dispose();
                return false;
            }

            _instanceMutex = mutex;
            _uiContext = SynchronizationContext.Current;
            _ = ListenForActivationAsync();
            return true;
        }

        /// <summary>
        /// Asks the running first instance to bring its window forward. Does nothing when no
        /// instance answers within two seconds.
        /// </summary>
        public void ActivateFirstInstance()
        {
            try
            {
                using var client = new NamedPipeClientStream(".", InstanceName, PipeDirection.Out);
                client.Connect(2000);
                client.WriteByte(1);
                client.Flush();
            }
            catch (Exception)
            {
                // The first instance is closing or not listening yet: there is no window to bring forward.
            }
        }

        /// <summary>Gives up the instance mutex, so that the next start becomes the first instance.</summary>
        internal void ReleaseInstance()
        {
            _instanceMutex?.Dispose();
            _instanceMutex = null;
        }

        private async Task ListenForActivationAsync()
        {
            try
            {
                while (true)
                {
                    using var server = new NamedPipeServerStream(InstanceName, PipeDirection.In,
                        NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    await server.WaitForConnectionAsync().ConfigureAwait(false);
                    var buffer = new byte[1];
                    await server.ReadAsync(buffer, 0, 1).ConfigureAwait(false);

                    if (_uiContext != null)
                        _uiContext.Post(_ => SingleInstanceGuard.RaiseActivationRequested(), null);
                    else
                        SingleInstanceGuard.RaiseActivationRequested();
                }
            }
            catch (Exception)
            {
                // The pipe cannot be created (another listener of this name is still closing); later
                // starts then find no window to activate.
            }
        }
    }
}
