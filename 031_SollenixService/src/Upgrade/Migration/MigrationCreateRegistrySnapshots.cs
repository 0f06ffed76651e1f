/*
 * Records registry value snapshots for anti-tracking options that were already on in the settings
 * from before the upgrade. A static map pairs a predicate over StealthModeSettings with the
 * registry values that option depends on, and the snapshots are built once from constants through
 * GetRegistrySnapshot when the type is initialized. Apply checks each predicate against the
 * current settings and passes every snapshot of a matching entry to the preferences service. Any
 * exception is caught and logged, so the migration itself returns normally.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.WindowsRegistry;
using Sollenix.Global.Settings;
using Sollenix.Service.Database;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration create Registry Snapshots to rollback the anti-tracking properties
    /// </summary>
    [MigrationConfig(31.0f, "MigrationCreateRegistrySnapshots", "8.0.5311.0")]
    public class MigrationCreateRegistrySnapshots : IMigration<SettingsConfiguration>
    {
        /// <summary>
        /// Joins the key path and the value name into a snapshot id, so two snapshots share an id
        /// only when both parts match; the two Start entries for telemetry and push routing differ
        /// because their key paths differ.
        /// </summary>
        private const string RegistryValueSnapshotIdFormat = "{0}-{1}";

        /// <summary>
        /// The Windows Defender value under the Spynet key; the product's constant for it is not in the first commit.
        /// </summary>
        private const string DISABLE_BLOCK_AT_FIRST_SIGHT = "DisableBlockAtFirstSight";

        /// <summary>
        /// Based on the version formatter: release_number.build_number.0.0
        /// </summary>
        private const string MigrationVersion = "8.0.5311.0";

        /// <summary>
        /// Storage target for the snapshots; this class only writes through it and never reads
        /// back.
        /// </summary>
        private readonly IPreferencesService _preferencesService;

        /// <summary>
        /// These are compile-time constants, so the static map below can use them during type
        /// initialization no matter what order the fields are declared in.
        /// </summary>
        private const int RegistryValueDisabled = 0;
        private const int RegistryValueEnabled = 1;
        private const int ServiceStartTypeAutomatic = 2;

        /// <summary>
        /// Each key is a predicate telling whether an anti-tracking option is on, and each value is
        /// the list of snapshots to save for it. Entries with a null PropertyValue carry only the
        /// key path and value name, and the push routing entry passes the literal 3 directly rather
        /// than a named constant.
        /// </summary>
        private static readonly Dictionary<Func<StealthModeSettings, bool>, List<RegistryValueSnapshot>> RegistrySnapshotConditionMap = new Dictionary<Func<StealthModeSettings, bool>, List<RegistryValueSnapshot>>
        {
            {
                /* Windows Telemetry */
                settings => settings.DisableWindowsTelemetry,
                new List<RegistryValueSnapshot>
                {
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_DATA_COLLECTION,
                        Constants.WINDOWS_TRACKING_ALLOW_TELEMETRY,
                        RegistryValueEnabled
                    ),
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_DATA_COLLECTION_CURRENT_VERSION,
                        Constants.WINDOWS_TRACKING_ALLOW_TELEMETRY,
                        null
                    ),
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_DIAG_TRACK,
                        Constants.WINDOWS_TRACKING_START,
                        ServiceStartTypeAutomatic
                    )
                }
            },
            {
                /* Windows Tailored Experiences / Advertising */
                settings => settings.TurnOffAdvertisingId,
                new List<RegistryValueSnapshot>
                {
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_ADVERTISING_INFO,
                        Constants.WINDOWS_TRACKING_DISABLED_BY_GROUP_POLICY,
                        RegistryValueDisabled
                    )
                }
            },
            {
                /* Windows Defender / Block at first sight */
                settings => settings.DisableWindowsDefender,
                new List<RegistryValueSnapshot>
                {
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_WINDOWS_DEFENDER_SPYNET,
                        DISABLE_BLOCK_AT_FIRST_SIGHT,
                        RegistryValueEnabled
                    )
                }
            },
            {
                /* Windows Push Notification Routing */
                settings => settings.DisableWAPPushMessageRoutingService,
                new List<RegistryValueSnapshot>
                {
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_PUSH_SVC,
                        Constants.WINDOWS_TRACKING_START,
                        3
                    ),
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_PUSH_SVC_ALTERNATIVE,
                        Constants.WINDOWS_TRACKING_START,
                        null
                    )
                }
            },
            {
                /* Windows Recall */
                settings => settings.DisableWindowsRecall,
                new List<RegistryValueSnapshot>
                {
                    GetRegistrySnapshot(
                        Constants.WINDOWS_TRACKING_WINDOWS_RECALL,
                        Constants.WINDOWS_TRACKING_RECALL_VALUE_NAME,
                        null
                    )
                }
            }
        };

        #region Constructor

        public MigrationCreateRegistrySnapshots(IPreferencesService preferencesService)
        {
            _preferencesService = preferencesService;
        }

        #endregion

        #region IMigration

        /// <inheritdoc/>
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // The null-conditional chain skips the whole migration when the current settings,
            // their protection settings or the stealth mode settings are missing; the updated
            // configuration is never read.
            if (currentSettingsConfiguration?.ProtectionSettings?.StealthModeSettings == null)
            {
                Logger.Warn("Skip anti-tracking Registry Snapshots show as no settings migrated");
                return;
            }

            try
            {
                var stealthModeSettings = currentSettingsConfiguration.ProtectionSettings.StealthModeSettings;
                // Each map entry is handled on its own, so one disabled option does not stop
                // snapshots for the others.
                foreach (var snapshotConditionPair in RegistrySnapshotConditionMap)
                {
                    // Each predicate reads a single flag; false means that option was off before
                    // the upgrade, and none of its snapshots are saved.
                    if (!snapshotConditionPair.Key.Invoke(stealthModeSettings))
                    {
                        Logger.Verbose("Skip anti-tracking Registry Snapshots: {0}", "setting is not enabled");
                        continue;
                    }

                    // One configured anti-tracking setting might be depend on multiple Registry values
                    foreach (var registryValueSnapshot in snapshotConditionPair.Value)
                    {
                        // Saved in list order; for telemetry that means three calls, one per
                        // registry value.
                        _preferencesService.SaveRegistrySnapshot(registryValueSnapshot);
                    }
                }
            }
            catch (Exception exception)
            {
                // Swallowing the exception keeps the upgrade going; snapshots saved before the
                // failure are not removed here.
                Logger.QuietWarn(exception, "Failed to migrate anti-tracking Registry Snapshots");
            }
        }

        #endregion

        #region Private & internal methods

        /// <summary>
        /// Gets a unique ID for a <see cref="RegistryValueSnapshot"/>
        /// </summary>
        /// <param name="keyPath"></param>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        private static string GetRegistrySnapshotId(string keyPath, string propertyName)
        {
            // Example: key path K and value name Start give the id "K-Start".
            return string.Format(RegistryValueSnapshotIdFormat, keyPath, propertyName);
        }

        /// <summary>
        /// Gets a <see cref="RegistryValueSnapshot"/>
        /// </summary>
        /// <param name="keyPath"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        private static RegistryValueSnapshot GetRegistrySnapshot(string keyPath, string propertyName, object propertyValue)
        {
            // The id is derived, not passed in, so it always follows from the key path and value
            // name of the same snapshot.
            var id = GetRegistrySnapshotId(keyPath, propertyName);

            return new RegistryValueSnapshot
            {
                Id = id,
                KeyPath = keyPath,
                PropertyName = propertyName,
                PropertyValue = propertyValue
            };
        }

        #endregion
    }
}
