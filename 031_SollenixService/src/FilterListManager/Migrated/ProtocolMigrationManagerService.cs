/*
 * Runs filter subscription migrations on an updated settings configuration according to protocol
 * versions. A fixed map links each supported version string to a factory that picks, from all
 * IoC-registered migration services, the one reporting that version. ApplyMigration compares the
 * stored version with the updated one and parses the updated one as a number. It then runs the
 * migration for each supported version whose number is not below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.IoC;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.Files;
using StringUtils = SolleNix.Utils.Common.StringUtils;
using Constants = Sollenix.Commons.Constants;

namespace Sollenix.Service.FilterListManager.Migrated
{
    /// <summary>
    /// Manages migration by its protocol version
    /// </summary>
    public class ProtocolMigrationManagerService : IProtocolMigrationManagerService
    {
        /// <summary>
        /// There is one entry per supported version. The keys are also what GetSupportedVersions
        /// returns, so adding a version here is what makes ApplyMigration consider it.
        /// </summary>
        private readonly IDictionary<string, Func<IEnumerable<IProtocolMigrationService>, IProtocolMigrationService>> _migrationServiceMap =
            new Dictionary<string, Func<IEnumerable<IProtocolMigrationService>, IProtocolMigrationService>>
            {
                { Constants.Migration.V220ProtocolVersion, x => GetMigrationService(x, Constants.Migration.V220ProtocolVersion) },
            };

        /// <summary>
        /// Applies the migrations required by the protocol version
        /// </summary>
        public void ApplyMigration(string currentProtocolVersion, SettingsConfiguration updatedSettingsConfiguration, TempDirectory tempDirectory)
        {
            // No migration at all
            if (StringUtils.Equals(currentProtocolVersion, updatedSettingsConfiguration.ProtocolVersion))
            {
                Logger.Info("Protocol doesn't need migration");
                return;
            }

            // The protocol version the settings will have after migration
            var mainVersion = updatedSettingsConfiguration.ProtocolVersion.ToInt();
            // A result of 0 from ToInt is taken as an unparsable version and stops the migration.
            if (mainVersion == 0)
            {
                Logger.Warn("Protocol Version is not valid number, version: {0}", mainVersion);
                return;
            }

            foreach (var supportedProtocol in GetSupportedVersions())
            {
                // Supported versions numbered below the target are skipped, and a version equal to
                // or above it runs. For example, with a target of 5, a supported version 4 is
                // skipped while 5 or 7 is migrated.
                if (supportedProtocol.ToInt() < mainVersion)
                {
                    Logger.Verbose("Skip migration from {0} to {1}", currentProtocolVersion, updatedSettingsConfiguration.ProtocolVersion);
                    continue;
                }

                Logger.Info("Migrate service by prorocol version: {0}", supportedProtocol);
                GetMigrationService(supportedProtocol).MigrateFilterSubscription(updatedSettingsConfiguration, tempDirectory);
            }
        }

        private IProtocolMigrationService GetMigrationService(string protocol)
        {
            // All registered services are resolved on every call, before the protocol is even
            // checked.
            var services = ServerServiceLocator.IoC.ResolveAll<IProtocolMigrationService>();
            Func<IEnumerable<IProtocolMigrationService>, IProtocolMigrationService> factory;
            if (!_migrationServiceMap.TryGetValue(protocol, out factory))
            {
                // An unknown protocol throws instead of returning null.
                throw new ArgumentException(protocol);
            }

            return factory(services);
        }

        private static IProtocolMigrationService GetMigrationService(IEnumerable<IProtocolMigrationService> services, string protocol)
        {
            // Returns null when no registered service reports the given version.
            return services.FirstOrDefault(s => StringUtils.Equals(s.ProtocolVersion, protocol));
        }

        private List<string> GetSupportedVersions()
        {
            return _migrationServiceMap.Select(p => p.Key).ToList();
        }
    }
}
