/*
 * Read-only properties whose getters each return their own identifier through nameof. For example,
 * UpdateService_UpdateFilters_FiltersUpdateTimedOut yields exactly that text. The values are
 * computed on each read, hold no state and are never null, so callers can pass them to logging or
 * formatting without checks. Each name starts with a service name and a method name, followed by a
 * final segment.
 */
namespace SolleNix.Sciter
{
    /// <summary>
    /// The operation texts the Sciter API services log their client calls under. The first commit
    /// holds no data for them (no Strings resource), so each text is its key.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// The first nine names end in _Text. Each value is the full underscored identifier, not a
        /// readable sentence.
        /// </summary>
        public static string UserFilterService_AddOrEditUserRule_Text => nameof(UserFilterService_AddOrEditUserRule_Text);
        public static string UserFilterService_DeleteUserRule_Text => nameof(UserFilterService_DeleteUserRule_Text);
        public static string UserFilterService_SaveUserRules_Text => nameof(UserFilterService_SaveUserRules_Text);
        public static string UserFilterService_ImportUserRules_Text => nameof(UserFilterService_ImportUserRules_Text);
        public static string UserFilterService_ExportUserRules_Text => nameof(UserFilterService_ExportUserRules_Text);
        public static string UserFilterService_DeleteAllUserRules_Text => nameof(UserFilterService_DeleteAllUserRules_Text);
        public static string TrackingProtectionSettingsService_SetCustomTrackingProtectionSettings_Text => nameof(TrackingProtectionSettingsService_SetCustomTrackingProtectionSettings_Text);
        public static string TrackingProtectionSettingsService_ResetCustomTrackingProtectionSettingsToLevel_Text => nameof(TrackingProtectionSettingsService_ResetCustomTrackingProtectionSettingsToLevel_Text);
        public static string TrackingProtectionSettingsService_SetGeneralTrackingProtectionSettings_Text => nameof(TrackingProtectionSettingsService_SetGeneralTrackingProtectionSettings_Text);
        /// <summary>
        /// From here the last segment reads as an outcome, yet the value is still the whole
        /// identifier. The text has no placeholders, so string.Format would return it unchanged and
        /// ignore any arguments.
        /// </summary>
        public static string UpdateService_CheckForApplicationUpdates_IAppUpdateServiceDotGetUpdateReturnedNUL => nameof(UpdateService_CheckForApplicationUpdates_IAppUpdateServiceDotGetUpdateReturnedNUL);
        public static string UpdateService_CheckForApplicationUpdates_FailedToDoCloneUpdatePlease => nameof(UpdateService_CheckForApplicationUpdates_FailedToDoCloneUpdatePlease);
        public static string UpdateService_CheckForEntityUpdates_UnknownEntityType => nameof(UpdateService_CheckForEntityUpdates_UnknownEntityType);
        public static string UpdateService_UpdateApplication_FailedToStartUpdate => nameof(UpdateService_UpdateApplication_FailedToStartUpdate);
        public static string UpdateService_UpdateFilter_FailedToUpdateEntitiesInEntitiType => nameof(UpdateService_UpdateFilter_FailedToUpdateEntitiesInEntitiType);
        public static string UpdateService_UpdateFilters_FiltersUpdateTimedOut => nameof(UpdateService_UpdateFilters_FiltersUpdateTimedOut);
        public static string UpdateService_UpdateExtensions_ExtensionsAreDisabled => nameof(UpdateService_UpdateExtensions_ExtensionsAreDisabled);
        public static string UpdateService_UpdateExtensions_UpdateExtensionsReturnedNull => nameof(UpdateService_UpdateExtensions_UpdateExtensionsReturnedNull);
        /// <summary>
        /// These two differ only in their last segment, so their values differ only there.
        /// </summary>
        public static string UpdateService_UpdateBrowsingSecurityDatabase_CrliteUpdateStatus => nameof(UpdateService_UpdateBrowsingSecurityDatabase_CrliteUpdateStatus);
        public static string UpdateService_UpdateBrowsingSecurityDatabase_SafebrowsingUpdateStatus => nameof(UpdateService_UpdateBrowsingSecurityDatabase_SafebrowsingUpdateStatus);
    }
}
