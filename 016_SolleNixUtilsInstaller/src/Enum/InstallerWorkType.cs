/*
 * Distinguishes whether the installer performs an installation or an uninstallation.
 */
namespace SolleNix.Utils.Installer.Enum
{
  public enum InstallerWorkType
  {
    Installation,

    Uninstallation
  }
}
