/*
 * Checks single-instance startup: the first claim succeeds, a second one is refused, and asking
 * the first instance to activate raises SingleInstanceGuard.ActivationRequested.
 */
namespace PritaTia.Tests;

public class StartupTests
{
    [Fact]
    public async Task SecondStart_IsRefused_AndAsksTheFirstInstanceForItsWindow()
    {
        var activated = new TaskCompletionSource();
        EventHandler handler = (_, _) => activated.TrySetResult();
        SingleInstanceGuard.ActivationRequested += handler;
        try
        {
            Assert.True(SingleInstanceManager.Instance.TryClaimFirstInstance());
            Assert.False(SingleInstanceManager.Instance.TryClaimFirstInstance());

            SingleInstanceManager.Instance.ActivateFirstInstance();

            // WhenAny returns whichever task finishes first, so getting the activation task back
            // means the event fired before the 5000 ms delay ran out.
            Assert.Same(activated.Task, await Task.WhenAny(activated.Task, Task.Delay(5000)));
        }
        finally
        {
            SingleInstanceGuard.ActivationRequested -= handler;
            // This is in finally so the lock is released even when an assertion fails.
            SetupResourceGuard.ReleaseInstanceLock();
        }
    }
}
