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
        Bypassed,

        // The entries the UI derives from a request's fired element and cookie rules (017 ClientFilteringLogService;
        // values unknown, appended)
        Content,
        ContentAllowlist,
        Cookie
    }
}
