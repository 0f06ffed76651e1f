namespace Sollenix.UI.Service
{
    /// <summary>
    /// Interface for CrashReportService
    /// </summary>
    public interface IClientCrashReportService
    {
        /// <summary>
        /// Handles the crash report.
        /// </summary>
        /// <param name="isNeedSend">Sets if the crash report is need to send.</param>
        /// <param name="message">Additional information about crash.</param>
        void HandleCrashReport(bool isNeedSend, string message);
    }
}
