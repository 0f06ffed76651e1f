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
        Cookie,

        // A rule that would apply CSS or a script to the request, as 031's FilteringLogService reads the core's
        // speculative status; appended with the next free values, which are not in the first commit.
        ApplyCssRecord,
        ApplyJsRecord,

        // A request that matched a user rule, and one whose content or meta was modified, as 031's log
        // constructor reads the core's status; appended with the next free values, not in the first commit.
        MatchesUserFilter,
        Modified
    }
}
