/*
 * Lifecycle stages of a tracked install run, from detection through finishing.
 */
namespace SolleNix.Utils.Installer.Enum
{
  public enum InstallState
  {
    Initializing,

    Present,

    NotPresent,

    Applying,

    Cancelled,

    Finishing
  }
}
