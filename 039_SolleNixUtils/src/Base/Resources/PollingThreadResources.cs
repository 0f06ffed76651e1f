namespace SolleNix.Utils.Base.Resources
{
    /// <summary>
    /// Log texts of Sollenix.Commons.Utils.PollingThread (its resource is not in the first commit;
    /// the texts are written plainly from the names and arguments).
    /// </summary>
    public static class PollingThreadResources
    {
        public const string StartCalled = "Polling thread {0}: Start called (started: {1}, stop triggered: {2})";

        public const string StopCalled = "Polling thread {0}: Stop called again";

        public const string StopCalledAfterDispose = "Polling thread {0}: Stop called after Dispose";

        public const string ManagedThreadTryingToStopItself = "Polling thread {0} is trying to stop itself";

        public const string ManagedThreadDidNotStopInTime = "Polling thread {0} did not stop within {1} ms";

        public const string ManagedThreadExceptionOccured = "Exception in polling thread {0}: {1}";
    }
}
