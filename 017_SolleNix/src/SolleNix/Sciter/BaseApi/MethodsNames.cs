/*
 * String constants for script callbacks, each holding a dot followed by its own identifier:
 * OnTabChanged holds ".OnTabChanged". Because the text comes from nameof, renaming a constant also
 * changes the function name it carries. The concatenation is folded at compile time, so each
 * member stays a const.
 */
namespace SolleNix.Sciter
{
    /// <summary>
    /// Script function names of the callbacks; a callback service prefixes its type name.
    /// </summary>
    public static class MethodsNames
    {
        /// <summary>
        /// The leading dot is part of the value, so a caller appends it directly after its prefix.
        /// </summary>
        public const string OnApplicationUpdateAvailable = "." + nameof(OnApplicationUpdateAvailable);
        public const string OnCustomTrackingProtectionSettingsUpdated = "." + nameof(OnCustomTrackingProtectionSettingsUpdated);
        public const string OnDomainsAllowlistUpdated = "." + nameof(OnDomainsAllowlistUpdated);
        public const string OnDomainsBlocklistUpdated = "." + nameof(OnDomainsBlocklistUpdated);
        public const string OnParentalControlAccessCheck = "." + nameof(OnParentalControlAccessCheck);
        public const string OnParentalControlSettingsUpdated = "." + nameof(OnParentalControlSettingsUpdated);
        public const string OnPlatformRuleEditorStateChanged = "." + nameof(OnPlatformRuleEditorStateChanged);
        public const string OnProtectionStateUpdated = "." + nameof(OnProtectionStateUpdated);
        public const string OnRegionalFiltersSettingsUpdated = "." + nameof(OnRegionalFiltersSettingsUpdated);
        public const string OnTabChanged = "." + nameof(OnTabChanged);
        public const string OnUserRuleViewStateChanged = "." + nameof(OnUserRuleViewStateChanged);
    }
}
