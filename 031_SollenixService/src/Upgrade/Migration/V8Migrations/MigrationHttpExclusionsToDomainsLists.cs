/*
 * Converts the two pre-8 HTTPS exclusion lists into 8.x domains lists. The old HTTPS exclusions go
 * into the HttpsExclusions list, and the old EV exclusions go into the EvExclusions list. Both
 * target lists are taken from the updated settings' DomainsLists, and a missing or empty source
 * leaves its target unchanged.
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
    using Domain = Sollenix.Global.Model.Protobuf.Domain;

    [TempWorkaround("HttpsExclusions type is obsolete in sollenix 8.* and implemented as DomainsList.")]
    [MigrationConfig(23.1f, nameof(MigrationHttpExclusionsToDomainsLists), "8.0.0")]
    public class MigrationHttpExclusionsToDomainsLists : IMigration<SettingsConfiguration>
    {
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The null-conditional on NetworkSettings turns a missing section into a null source,
            // which MigrateHttpsExclusions treats as nothing to do.
            MigrateHttpsExclusions(currentSettingsConfiguration.NetworkSettings?.HttpsExclusionsList, updatedSettingsConfiguration.DomainsLists[DomainsListType.HttpsExclusions]);
            MigrateHttpsExclusions(currentSettingsConfiguration.NetworkSettings?.EvFilterAnywayExclusionsList, updatedSettingsConfiguration.DomainsLists[DomainsListType.EvExclusions]);
        }

        private static void MigrateHttpsExclusions(List<HttpsExclusion> source, DomainsList target)
        {
            if (source == null || !source.Any())
            {
                return;
            }

            // Each exclusion becomes a Domain with the same name, and deleted exclusions become
            // disabled Domains. For example, two exclusions with one marked deleted give two
            // Domains, one enabled and one disabled.
            var convertedHttpsExclusions = source.Select((b, _) => new Domain
            {
                Name = b.Domain,
                Enabled = !b.IsDeleted,
            }).ToList();

            // The new domains are appended after any domains the target already holds.
            target.Domains.AddRange(convertedHttpsExclusions);

            // If at least one domain was added - turn on https/certificate management filtering.
            target.Enabled = true;
        }
    }
}
