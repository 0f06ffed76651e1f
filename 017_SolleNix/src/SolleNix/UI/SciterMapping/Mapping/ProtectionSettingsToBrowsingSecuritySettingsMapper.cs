/*
 * Copies four browsing-security booleans between ProtectionSettings and the UI
 * BrowsingSecuritySettings. Each pair is renamed, so when a field is added, both methods must be
 * updated with the same pairing.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(BrowsingSecuritySettings))]
    [SupportedVersionHash(37037179)]
    public class ProtectionSettingsToBrowsingSecuritySettingsMapper
        : AutoMapper<ProtectionSettings, BrowsingSecuritySettings>
    {
        protected override void MapInternal(ProtectionSettings source, BrowsingSecuritySettings target)
        {
            target.Enabled = source.IsBrowsingSecurityEnabled;
            target.EnableSoundNotifications = source.IsSoundNotificationsEnabled;
            // The UI SendAnonymousStats pairs with the model IsAnonymousStatisticEnabled.
            target.SendAnonymousStats = source.IsAnonymousStatisticEnabled;
            // The UI NotifyAboutBlockedRequests pairs with the model IsPopupNotificationsEnabled.
            target.NotifyAboutBlockedRequests = source.IsPopupNotificationsEnabled;
        }

        protected override void MapInternal(BrowsingSecuritySettings source, ProtectionSettings target)
        {
            // Writes only these four fields and leaves the rest of ProtectionSettings untouched.
            target.IsBrowsingSecurityEnabled = source.Enabled;
            target.IsSoundNotificationsEnabled = source.EnableSoundNotifications;
            target.IsAnonymousStatisticEnabled = source.SendAnonymousStats;
            target.IsPopupNotificationsEnabled = source.NotifyAboutBlockedRequests;
        }
    }
}
