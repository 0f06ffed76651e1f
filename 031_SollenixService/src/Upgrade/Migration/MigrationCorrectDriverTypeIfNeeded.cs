using Sollenix.Commons.Application;
using Sollenix.Global.Settings;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration
{
    /// <summary>
    /// Migration for checking the TDI availability.
    /// If the TDI is supported, we leave all as is, otherwise driver type is set to WFP
    /// </summary>
    [MigrationConfig(1, nameof(MigrationCorrectDriverTypeIfNeeded), version: "88.8.8888.0")]
    public class MigrationCorrectDriverTypeIfNeeded : IMigration<SettingsConfiguration>
    {
        // Not using currentSettingsConfiguration anywhere here, but it might be required in another migrations with the same order.
        // So don't remove it.
        /// <inheritdoc />
        public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
        {
            // Only a TDI choice is re-checked. Any other driver type is kept unchanged.
            if (updatedSettingsConfiguration.NetworkSettings.DriverType != DriverType.Tdi)
            {
                return;
            }

            Logger.Info("Checking the TDI availability...");

            if (ApplicationUtils.IsTdiAllowed)
            {
                Logger.Info("TDI is available");
                return;
            }

            // Runs when this system does not allow TDI, so the filtering uses WFP instead.
            updatedSettingsConfiguration.NetworkSettings.DriverType = DriverType.Wfp;
            Logger.Info("TDI is not available. Driver type is set to WFP");
        }
    }
}
