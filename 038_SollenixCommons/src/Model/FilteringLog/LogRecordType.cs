namespace Sollenix.Commons.Model.FilteringLog
{
    /// <summary>
    /// Blocked is 0, so a default-initialized value reads as Blocked.
    /// </summary>
    public enum LogRecordType
    {
        Blocked,
        Whitelisted,
        Processed,
        ProcessedMeta,
        Failed,
        Bypassed
    }
}
