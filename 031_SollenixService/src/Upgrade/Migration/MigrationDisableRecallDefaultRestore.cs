using Sollenix.Global.Settings;
using SolleNix.Utils.SettingsUpgrade.Migration;

namespace Sollenix.Service.Upgrade.Migration;

/// <summary>
/// Migration to change "default" setting "DisableWindowsRecall" from false to true.
/// </summary>
[MigrationConfig(23, nameof(MigrationDisableRecallDefaultRestore), version: NewVersion)]
public class MigrationDisableRecallDefaultRestore : IMigration<SettingsConfiguration>
{
    private const string NewVersion = "7.21.5073.0";

    /// <inheritdoc />
    public void Apply(SettingsConfiguration currentSettingsConfiguration, SettingsConfiguration updatedSettingsConfiguration)
    {
        // Change default value: "DisableWindowsRecall" is from false to true
        updatedSettingsConfiguration.ProtectionSettings.StealthModeSettings.DisableWindowsRecall = true;
    }
}
