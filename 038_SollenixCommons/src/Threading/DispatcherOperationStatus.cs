namespace Sollenix.Commons.Threading
{
    /// <summary>
    /// State of a <see cref="DispatcherOperation"/> from queueing to its end.
    /// </summary>
    public enum DispatcherOperationStatus
    {
        Pending,
        Aborted,
        Completed,
        Executing
    }
}
