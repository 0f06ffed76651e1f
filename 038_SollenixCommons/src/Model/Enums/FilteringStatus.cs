namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Restarting is last, leaving the first five numbers equal to DnsStatus.
    /// </summary>
    public enum FilteringStatus
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Error,
        Restarting,

        // Appended for 031 ApplicationService's state table; no existing member holds them.
        Disabled,
        Paused,
        NeedRestart
    }
}
