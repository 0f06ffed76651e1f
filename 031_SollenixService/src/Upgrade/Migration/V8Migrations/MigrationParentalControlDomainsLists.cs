/*
 * Moves the 7.x parental-control blacklist and whitelist into two 8.x domains lists,
 * ParentalControlBlockList and ParentalControlAllowList. Then, if old parental settings exist, it
 * forces adult-site blocking on and turns on password protection when an old password is present.
 */
using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Settings;

namespace Sollenix.Service.Upgrade.Migration.V8Migrations
{
    [TempWorkaround("Parental control whitelist and blacklist are implemented as domains lists in sollenix 8.*")]
    [MigrationConfig(23.2f, nameof(MigrationParentalControlDomainsLists), "8.0.0")]
    public class MigrationParentalControlDomainsLists : IMigration<SettingsConfiguration>
    {
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            var parentalControlSettings = currentSettingsConfiguration.ProtectionSettings?.ParentalControlSettings;
            // Both lists are replaced with fresh DomainsList objects before migrating. So even
            // when there are no old parental settings, both lists exist in the updated settings,
            // empty and not enabled.
            updatedSettingsConfiguration.DomainsLists[DomainsListType.ParentalControlBlockList] = new DomainsList();
            MigrateParentalControlExclusions(parentalControlSettings?.Blacklist, updatedSettingsConfiguration.DomainsLists[DomainsListType.ParentalControlBlockList]);
            updatedSettingsConfiguration.DomainsLists[DomainsListType.ParentalControlAllowList] = new DomainsList();
            MigrateParentalControlExclusions(parentalControlSettings?.Whitelist, updatedSettingsConfiguration.DomainsLists[DomainsListType.ParentalControlAllowList]);
            // This check comes after the list reset on purpose, so the reset also happens when the
            // old settings are null.
            if (parentalControlSettings == null)
            {
                Logger.Warn("Parental control settings can't be migrated from 7.* because they are empty/null!");
                return;
            }

            // Without a parental section in the updated settings, the list migration stands but
            // neither flag below is set.
            var currentUpdatedParentalControlSettings = updatedSettingsConfiguration.ProtectionSettings?.ParentalControlSettings;
            if (currentUpdatedParentalControlSettings == null)
            {
                Logger.Warn("Updated parental control settings is null!");
                return;
            }

            currentUpdatedParentalControlSettings.BlockAdultWebsites = true; // Because in earlier versions parental control MUST block adult websites

            // A null or empty old password leaves ProtectSettingWithPassword at whatever value the
            // updated settings already had.
            if (!string.IsNullOrEmpty(parentalControlSettings?.Password))
            {
                currentUpdatedParentalControlSettings.ProtectSettingWithPassword = true; // It should be true because the password can be only in case of this field enabled in earlier versions
            }
        }

        /// <summary>
        /// A null or empty source returns before Enabled is set, so the target list stays disabled.
        /// </summary>
        private static void MigrateParentalControlExclusions(List<string> source, DomainsList target)
        {
            if (source == null || !source.Any())
            {
                return;
            }

            // Let's enable IsEnabled property
            target.Enabled = true;

            // The domains are cleared, so the target ends up holding exactly the converted source
            // entries.
            target.Domains.Clear();

            // Every old entry becomes an enabled Domain with the same name. For example, a
            // blacklist of three names gives three enabled Domains.
            var convertedParentalExclusions = source.Select((b, _) => new Global.Model.Protobuf.Domain
            {
                Name = b,
                Enabled = true, // By default all parental control excluded domains are enabled, because before we don't have such info.
            }).ToList();

            target.Domains.AddRange(convertedParentalExclusions);
        }
    }
}
