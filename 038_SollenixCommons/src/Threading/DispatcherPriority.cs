namespace Sollenix.Commons.Threading
{
    /// <summary>
    /// Priority of a queued <see cref="DispatcherOperation"/>; the queue serves lower values first.
    /// </summary>
    public enum DispatcherPriority
    {
        Normal = 0
    }
}
