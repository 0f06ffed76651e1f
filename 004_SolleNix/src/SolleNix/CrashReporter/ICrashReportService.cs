/*
 * Declares the crash-report operations: a send that returns a SendState, abort or on-demand
 * handling of an exception, and the report dialog with its theme.
 */
using System;
using SolleNix.Utils.UI.Wpf;

namespace SolleNix.CrashReporter
{
  public interface ICrashReportService
  {
    SendState HandleCrashReport(bool isNeedSend, bool isLogsAllowed, string message, string email);

    void AbortWithException(Exception exception);

    void HandleOnDemand(Exception exception);

    void ShowCrashReportDialog(string email);

    void SetTheme(Theme theme);
  }
}
