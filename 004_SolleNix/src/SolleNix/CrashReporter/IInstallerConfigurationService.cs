/*
 * Adds the installer's MSI and Burn log file paths and its exit code to the crash configuration.
 */
namespace SolleNix.CrashReporter
{
  public interface IInstallerConfigurationService : ICrashConfigurationService
  {
    string MsiLogFilePath { get; }

    string BurnLogFilePath { get; }

    int GetExitCode();
  }
}
