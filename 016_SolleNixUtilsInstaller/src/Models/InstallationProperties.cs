/*
 * Process-wide holder for the Burn launch action, shared through one static property.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SolleNix.Utils.Installer.Models
{
    public static class InstallationProperties
    {
        public static LaunchAction LaunchAction { get; set; }
    }
}
