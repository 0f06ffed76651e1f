namespace Sollenix.Service.Filtering
{
    using System;

    /// <summary>
    /// Filtering could not start or reload because Windows is shutting down; NetworkFilteringService catches it and
    /// only logs. Declared nowhere in the first commit; nothing here throws it yet.
    /// </summary>
    public class WindowsInShutdownStateException : Exception
    {
        public WindowsInShutdownStateException(string message) : base(message)
        {
        }
    }
}
