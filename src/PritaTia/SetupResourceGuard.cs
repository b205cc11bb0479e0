namespace PritaTia
{
    /// <summary>
    /// Makes sure this process holds no single-instance resource that would stop the next start: a
    /// start that will not run, or an update about to start the program it has just written.
    /// </summary>
    public static class SetupResourceGuard
    {
        public static void ReleaseInstanceLock()
        {
            SingleInstanceManager.Instance.ReleaseInstance();
        }
    }
}
