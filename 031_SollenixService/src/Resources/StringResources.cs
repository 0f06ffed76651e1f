namespace Sollenix.Service
{
    /// <summary>
    /// Log messages the service reads by name from a StringResources class the first commit does not hold;
    /// written in plain form from the names. Partial, so that each part's callers can add the names they read.
    /// </summary>
    internal static partial class StringResources
    {
        // MigrationBlockWebRtcToPreventWebRtcIpLeak
        internal const string MigrationBlockWebRtcToPreventWebRtcIpLeakErrorUpdatedValue = "MigrationBlockWebRtcToPreventWebRtcIpLeak: updated stealth mode settings are null";
        internal const string MigrationBlockWebRtcToPreventWebRtcIpLeakErrorCurrentValue = "MigrationBlockWebRtcToPreventWebRtcIpLeak: current stealth mode settings are null";
    }
}
