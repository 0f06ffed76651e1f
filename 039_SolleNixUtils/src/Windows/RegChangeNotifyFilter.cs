namespace SolleNix.Utils.Windows
{
    using System;

    /// <summary>
    /// The changes RegNotifyChangeKeyValue reports (winnt.h REG_NOTIFY_CHANGE_*).
    /// </summary>
    [Flags]
    public enum RegChangeNotifyFilter
    {
        REG_NOTIFY_CHANGE_NAME = 1,
        REG_NOTIFY_CHANGE_ATTRIBUTES = 2,
        REG_NOTIFY_CHANGE_LAST_SET = 4,
        REG_NOTIFY_CHANGE_SECURITY = 8,
        /// <summary>A subkey was added or deleted (both names are used by callers).</summary>
        Name = REG_NOTIFY_CHANGE_NAME,
        Key = REG_NOTIFY_CHANGE_NAME
    }
}
