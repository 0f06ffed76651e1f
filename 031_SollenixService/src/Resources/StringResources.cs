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

        // UserScriptStateService
        internal const string InvalidUserscriptMetaParameters = "Neither a userscript path nor its source is given";
        internal const string UserscriptDownloadUrlIsInvalid = "The userscript's download url is invalid; the url it was read from is used";
        internal const string TryingGetNotExistingUserscriptContent = "Trying to get the content of a userscript that does not exist: {0}";
        internal const string UserscriptWithSpecifiedDownloadUrlNotFound = "No userscript with the specified name is installed";
    }
}
