/*
 * Outcomes a filtering log record can carry; Blocked is the zero default.
 */
namespace Sollenix.Global.Model.FilteringLog
{
    public enum LogRecordType
    {
        Blocked,
        Whitelisted,
        Processed,
        ProcessedMeta,
        Bypassed
    }
}
