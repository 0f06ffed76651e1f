// Log and error message templates of the service (ServiceResources.*TmplMsgs); each {n} is filled by the
// caller's arguments in order.
namespace ServiceResources
{
    /// <summary>
    /// Holds the single text logged when the VPN notification service is created. It takes no
    /// arguments, so it can be logged as is.
    /// </summary>
    internal static class InitTmplMsgs
    {
        internal const string VpnNotificationServiceCreate = "VpnNotificationService created";
    }

    /// <summary>
    /// Counterpart of the creation text, logged when the same service is disposed; it also takes no
    /// arguments.
    /// </summary>
    internal static class KillingTmplMsgs
    {
        internal const string VpnNotificationServiceDispose = "VpnNotificationService disposed";
    }

    /// <summary>
    /// Texts for downloading and parsing userscripts. The two with {0} take one argument each, and
    /// the other two take none.
    /// </summary>
    internal static class UserscriptsTmplMsgs
    {
        internal const string UserscriptDownloadCallbackOnDownloadUrlReturnsNull = "UserscriptDownloadCallback.OnDownload({0}) returns null";
        /// <summary>
        /// There is no placeholder and the text ends in a space, so it reads correctly only when
        /// the path is appended right after it, as in "Cannot download userscript from C:\x.js".
        /// Passed through a formatter, it would stay unchanged whatever arguments are given.
        /// </summary>
        internal const string UserscriptParserServiceDownloadFromPathCanNotDownLoadUserscript = "Cannot download userscript from ";
        internal const string UserscriptParserServiceDownloadFromPathReturnsInvalidOperation = "UserscriptParserService.DownloadFromPath({0}): invalid operation";
        internal const string UserscriptParserServiceIsValidParserUserscriptParserIsNull = "Userscript parser is null";
    }

    /// <summary>
    /// Texts for the userscript service's operations. Most start with the method name and a colon,
    /// so the log shows where they were written. Pairs such as Start/Returns or Start/Complete
    /// bracket one call with the same leading arguments.
    /// </summary>
    internal static class WorkTmplMsgs
    {
        internal const string UserscriptServiceAddOrUpdateUserscriptByMetaNameNotInstal = "AddOrUpdateUserscript: {0} is not installed";
        /// <summary>
        /// Argument order matters: {0} is the current name and {1} the earlier one, so ("B", "A")
        /// logs "AddOrUpdateUserscript: B was renamed from A".
        /// </summary>
        internal const string UserscriptServiceAddOrUpdateUserscriptByMetaNameUserscriptsWasRename = "AddOrUpdateUserscript: {0} was renamed from {1}";
        internal const string UserscriptServiceCheckForUserscriptsUpdatesNameUpdatedAv = "CheckForUserscriptsUpdates: update available for {0}";
        internal const string UserscriptServiceCheckForUserscriptsUpdatesNotValidStop = "CheckForUserscriptsUpdates: userscript operations are not allowed, stop";
        internal const string UserscriptServiceGetDefaultUserscriptPathsIsNullMonocle = "GetDefaultUserscriptPaths: no default userscript paths";
        internal const string UserscriptServiceGetDefaultUserscriptPathsRedError = "GetDefaultUserscriptPaths: cannot read the default userscript paths";
        internal const string UserscriptServiceGetUpdatedUserscriptInternetError = "GetUpdatedUserscript: no internet connection";
        internal const string UserscriptServiceGetUpdatedUserscriptNameAlreadyUpdatedOpenedMeta = "GetUpdatedUserscript: {0} is already up to date (local meta)";
        internal const string UserscriptServiceGetUpdatedUserscriptNameAlreadyUpdatedServer = "GetUpdatedUserscript: {0} is already up to date (server meta)";
        /// <summary>
        /// Takes three arguments in order. For example, ("s", true, false) formats to
        /// "GetUpdatedUserscript: s, update available: True, run conditions met: False", since
        /// booleans format as True and False.
        /// </summary>
        internal const string UserscriptServiceGetUpdatedUserscriptNameUpdateAvailable = "GetUpdatedUserscript: {0}, update available: {1}, run conditions met: {2}";
        internal const string UserscriptServiceGetUpdatedUserscriptNameUpdateFailed = "GetUpdatedUserscript: update of {0} failed";
        internal const string UserscriptServiceGetUpdatedUserscriptNameVersionUpdatedSuccessfull = "GetUpdatedUserscript: {0} updated to version {1}";
        internal const string UserscriptServiceGetUpdatedUserscriptUpdateUrlIsNullOrEmpty = "GetUpdatedUserscript: update URL is empty";
        /// <summary>
        /// Unlike its neighbours it carries no method prefix, so the text stands on its own
        /// wherever it is shown.
        /// </summary>
        internal const string UserscriptServiceGetUserscriptNotFoundException = "Userscript not found: {0}";
        internal const string UserscriptServiceGetUserscriptsForCheckUpdatesMetaNotHaveUpdateUrlNoload = "GetUserscriptsForCheckUpdates: {0} has no update URL, skipped";
        internal const string UserscriptServiceIsDefaultUserscriptPathIsNullOrEmpty = "IsDefaultUserscript: path is empty";
        internal const string UserscriptServiceIsDefaultUserscriptPathNotHaveStablePaths = "IsDefaultUserscript({0}): no stable default paths";
        internal const string UserscriptServiceIsDefaultUserscriptPathStartWithDefault = "IsDefaultUserscript({0}): starts with default path {1}";
        internal const string UserscriptServiceIsFileUpdateUrlIsNullOrEmpty = "IsFile: update URL is empty";
        internal const string UserscriptServiceIsUpdateAvailableMetaIsNull = "IsUpdateAvailable: meta is null";
        internal const string UserscriptServiceIsUpdateAvailableMetaNameIsFromFile = "IsUpdateAvailable: {0}, from file system: {1}";
        internal const string UserscriptServiceIsUpdateAvailableMetaNameNotElegibleForUpdating = "IsUpdateAvailable: {0} is not eligible for updating";
        /// <summary>
        /// Only the method prefix is fixed here; the whole explanation comes from the single
        /// argument.
        /// </summary>
        internal const string UserscriptServiceIsUpdateAvailableNotInternetConnection = "IsUpdateAvailable: {0}";
        internal const string UserscriptServiceIsValidUserscriptOperationExtensionsDisabled = "Userscript operation refused: extensions are disabled";
        internal const string UserscriptServiceIsValidUserscriptOperationExtensionsExpired = "Userscript operation refused: extensions are expired";
        internal const string UserscriptServiceReinstallNameReturns = "Reinstall({0}) returns";
        internal const string UserscriptServiceReinstallNameStart = "Reinstall({0}) start";
        /// <summary>
        /// Completion partner of UserscriptServicseSetUserscriptStatusNameEnabled at the end of
        /// this class. Both take the name and the status in the same order.
        /// </summary>
        internal const string UserscriptServiceSetUserscriptStatusNameEnabledComplete = "SetUserscriptStatus({0}, {1}) complete";
        internal const string UserscriptServiceUninstallCompleteDelete = "Uninstall({0}) complete, deleted";
        internal const string UserscriptServiceUninstallStart = "Uninstall({0}) start";
        internal const string UserscriptServiceUpdateUserscriptContentNameReturns = "UpdateUserscriptContent({0}) returns";
        /// <summary>
        /// {1} is a character count, so ("s", 1200) gives "UpdateUserscriptContent(s, 1200 chars)
        /// start".
        /// </summary>
        internal const string UserscriptServiceUpdateUserscriptContentStart = "UpdateUserscriptContent({0}, {1} chars) start";
        internal const string UserscriptServiceUpdateUserscriptGmPropertiesParseCanNotDeserealization = "UpdateUserscriptGmProperties: cannot deserialize {0} of {1}";
        internal const string UserscriptServiceUpdateUserscriptsForcedNameAlreadyUpdated = "UpdateUserscripts: {0} is already up to date";
        internal const string UserscriptServiceUpdateUserscriptsForcedNameSuccessfulUpdated = "UpdateUserscripts: {0} updated";
        internal const string UserscriptServiceUpdateUserscriptsForcedNotUpdate = "UpdateUserscripts: {0} not updated";
        /// <summary>
        /// {0} is the number of results the update run returns.
        /// </summary>
        internal const string UserscriptServiceUpdateUserscriptsForcedReturns = "UpdateUserscripts returns {0} results";
        internal const string UserscriptServiceUpdateUserscriptsForcedStart = "UpdateUserscripts(forced: {0}) start";
        internal const string UserscriptServiceUpdateUserscriptsForcedUserscriptsForCheckUpdatesCount = "UpdateUserscripts: {0} userscripts to check";
        internal const string UserscriptServiceUpdateUserscriptsIsInternetAvailableSetUnknownStatus = "UpdateUserscripts: no internet connection, status unknown";
        internal const string UserscriptServiceUpdateUserscriptsNotIsValidUserscriptOperationStop = "UpdateUserscripts: userscript operations are not allowed, stop";
        /// <summary>
        /// Start text for SetUserscriptStatus, paired with the Complete text above. The constants
        /// are in ordinal name order, and "Servicse" sorts after "Service", which puts this one
        /// after every UserscriptService name.
        /// </summary>
        internal const string UserscriptServicseSetUserscriptStatusNameEnabled = "SetUserscriptStatus({0}, {1}) start";
    }
}
