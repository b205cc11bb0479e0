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
            Assert.True(SingleInstanceManager.Instance.TryFastWindowActivation());
            Assert.False(SingleInstanceManager.Instance.TryFastWindowActivation());

            SingleInstanceManager.Instance.Initialize();

            Assert.Same(activated.Task, await Task.WhenAny(activated.Task, Task.Delay(5000)));
        }
        finally
        {
            SingleInstanceGuard.ActivationRequested -= handler;
            SetupResourceGuard.Ensure();
        }
    }
}
