/*
 * Extends the crash configuration for the main program with the UI process name, the crash and log
 * directories, the shown version, the Sentry dump API URL, and paths for the mini dump, settings
 * dump and crash info files. SetUnhandledExceptionConfiguration is its only setter.
 */
using SolleNix.CrashReporter.Service;
using System.Collections.Generic;

namespace SolleNix.CrashReporter
{
  public interface IProgramConfigurationService : ICrashConfigurationService
  {
    void SetUnhandledExceptionConfiguration(UnhandledExceptionConfiguration unhandledExceptionConfiguration);

    string GetCommonSettings();

    string UiProcessName { get; }

    string CrashesDirectoryLocation { get; }

    Dictionary<string, string> LogDirectories { get; }

    string ShownVersion { get; }

    string GetMiniDumpFilePath();

    string GetSettingsDumpFilePath();

    string GetCrashInfoFilePath();

    string SentryDumpApiUrl { get; }
  }
}
