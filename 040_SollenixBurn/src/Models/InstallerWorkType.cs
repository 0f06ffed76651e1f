/*
 * Tells whether the bootstrapper is installing or uninstalling; it is used in result page log
 * messages.
 */
namespace Sollenix.Burn.Models
{
    public enum InstallerWorkType
    {
        Installation,
        Uninstallation
    }
}
