/*
 * Copies four browsing security flags between protection settings and the service's browsing
 * security settings, in both directions: the main switch, popup notifications, sound notifications
 * and anonymous statistics.
 */
using Sollenix.Commons.Mapping;
using Sollenix.Commons.Model.Enums;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class ProtectionSettingsToBrowsingSecuritySettingsMapper : AutoMapper<ProtectionSettings, Models.BrowsingSecuritySettings>
    {
        /// <summary>
        /// These are plain flag copies with no null checks, and the reverse method below writes the
        /// same four pairs back.
        /// </summary>
        protected override void MapInternal(ProtectionSettings source, Models.BrowsingSecuritySettings target)
        {
            target.Enabled = source.IsBrowsingSecurityEnabled;
            target.NotifyAboutBlockedRequests = source.IsPopupNotificationsEnabled;
            target.EnableSoundNotifications = source.IsSoundNotificationsEnabled;
            target.SendAnonymousStats = source.IsAnonymousStatisticEnabled;
        }

        protected override void MapInternal(Models.BrowsingSecuritySettings source, ProtectionSettings target)
        {
            target.IsBrowsingSecurityEnabled = source.Enabled;
            target.IsPopupNotificationsEnabled = source.NotifyAboutBlockedRequests;
            target.IsSoundNotificationsEnabled = source.EnableSoundNotifications;
            target.IsAnonymousStatisticEnabled = source.SendAnonymousStats;
        }
    }
}
