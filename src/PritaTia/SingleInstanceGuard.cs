using System;

namespace PritaTia
{
    /// <summary>
    /// Raises ActivationRequested in the first instance when a second start asks for its window
    /// (see SingleInstanceManager).
    /// </summary>
    public static class SingleInstanceGuard
    {
        public static event EventHandler? ActivationRequested;

        internal static void RaiseActivationRequested()
        {
            ActivationRequested?.Invoke(null, EventArgs.Empty);
        }
    }
}
