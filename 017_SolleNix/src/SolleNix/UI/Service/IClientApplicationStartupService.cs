/*
 * Startup hooks for Sciter startup, a successful upgrade, and failed application or settings
 * upgrades.
 */
namespace Sollenix.UI.Service
{
    public interface IClientApplicationStartupService
    {
        void OnSciterStartup();

        void OnUpgradeSuccessful();

        void OnApplicationUpgradeFailed();

        void OnSettingsUpgradeFailed();
    }
}
