using SolleNix.CrashReporter.Service;
using System;
using System.Collections.Generic;

namespace SolleNix.CrashReporter
{
  /// <summary>
  /// Product identity and error-tracking endpoint shared by every crash configuration.
  /// </summary>
  public interface ICrashConfigurationService
  {
    string ServiceProcessName { get; }

    string ApplicationId { get; }

    string PrivacyLink { get; }

    string ProductVersion { get; }

    string ProductName { get; }

    string SentryDsnUrl { get; }

    /// <summary>
    /// Exception types listed here are meant to be left out of reporting.
    /// </summary>
    List<Type> IgnorableExceptionTypes { get; }

    /// <summary>
    /// The user the report is sent for, and the crash attributes and report window settings.
    /// </summary>
    string UserId { get; }

    string User { get; }

    string UserEmail { get; }

    double CrashReportControlWidth { get; }

    string AttributeDateFormat { get; }

    string Logger { get; }

    string CrashAttributeLevel { get; }

    string MachineName { get; }

    string OsName { get; }

    string CurrentCulture { get; }

    string CrashReportFolder { get; }
  }
}
