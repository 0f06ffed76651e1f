/*
 * Log texts the settings services write while applying app startup, language, general, network,
 * telemetry and managed Windows user settings. Most names end in a suffix (LogInfo, LogWarn,
 * LogVer, LogTrace) that names the level the text is meant for. Texts without {n} take no
 * arguments and can be logged as they are.
 */
namespace Sollenix.Service.Resources
{
    /// <summary>
    /// Log messages of the settings services, read by name from a Messages resource the first commit does not
    /// hold; written in plain form from the names and the arguments the callers pass ({n} in their order).
    /// </summary>
    internal static class Sollenix_Service_Messages_SettingsMessages
    {
        internal const string Setting_AppManagementSettings_LogInfo = "App management settings changed: {0}";
        internal const string Setting_AppStartup_LogVer = "Setting application startup parameters";
        internal const string Setting_AppStartupDisable_LogVer = "Application startup is disabled";
        /// <summary>
        /// {0} takes the show-on-start value, and a bool formats as True or False.
        /// </summary>
        internal const string Setting_AppStartupShowOnStart_LogVer = "Show on start: {0}";
        internal const string Setting_ApplicationLanguage_LogWarn = "Application language changed to {0}";
        internal const string Setting_GeneralSettings_LogInfo = "General settings changed: {0}";
        internal const string Setting_ManagedUsersAllUsersRequest_LogWarn = "Failed to request all Windows users";
        internal const string Setting_ManagedUsersAllUsersRequestWarn_LogWarn = "Windows users request returned no users";
        internal const string Setting_ManagedUsersCalculateActualUsers_LogWarn = "Failed to calculate actual managed users";
        internal const string Setting_ManagedUsersCalculateUserListDone_LogInfo = "Windows user list calculated";
        /// <summary>
        /// This is the start text of the user list calculation; the Done text just above it closes
        /// it, and unlike its neighbours its name has no level suffix.
        /// </summary>
        internal const string Setting_ManagedUsersCalculateUserListStart = "Calculating Windows user list";
        internal const string Setting_ManagedUsersCalculateWindowsUserIdError_LogWarn = "Failed to calculate Windows user id";
        internal const string Setting_ManagedUsersCalculateWindowsUserList_LogWarn = "Failed to calculate Windows user list";
        internal const string Setting_ManagedUsersChangeUseListIfChange_LogWarn = "Failed to change managed users list";
        internal const string Setting_ManagedUsersGetProtectionSettings_LogWarn = "Failed to get protection settings";
        internal const string Setting_ManagedUsersListsAreEqual_LogVer = "Managed users lists are equal";
        /// <summary>
        /// The status comes first and the count second, so (5, 0) logs "NetUserEnum failed with
        /// status 5, entries read 0".
        /// </summary>
        internal const string Setting_ManagedUsersNetUserEnumError_LogWarn = "NetUserEnum failed with status {0}, entries read {1}";
        internal const string Setting_NetworkConfigurationServiceSetDefaultNetworkDriver_LogInfo = "Setting default network driver";
        internal const string Setting_NetworkConfigurationServiceSetDefaultNetworkDriverDone_LogInfo = "Default network driver set";
        internal const string Setting_NetworkSettings_LogVer = "Network settings changed: {0}";
        /// <summary>
        /// Trace-level companion of the network settings text above, used for the exclusions part.
        /// </summary>
        internal const string Setting_NetworkSettingsDetailed_LogTrace = "Network settings exclusions: {0}";
        internal const string Setting_TelemetryAppId_LogVer = "Applying telemetry application id";
        /// <summary>
        /// The single argument is the enabled flag, so a bool gives "Applying telemetry file,
        /// telemetry enabled: True" or "... False".
        /// </summary>
        internal const string Setting_TelemetryFileApplying_LogVer = "Applying telemetry file, telemetry enabled: {0}";
    }
}
