using Sollenix.Commons.Model.Application;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Support messages, support info and log export.
    /// </summary>
    public interface IClientSupportService
    {
        /// <summary>
        /// Sends Support Message.
        /// </summary>
        /// <param name="includeDetails"> Include details. </param>
        /// <param name="subject"> Thread subject. </param>
        /// <param name="message"> Message. </param>
        /// <param name="email"> Email. </param>
        void SendSupportMessage(bool includeDetails, string subject, string message, string email);

        /// <summary>
        /// Gets support information.
        /// </summary>
        SupportInfo GetSupportInfo();

        /// <summary>
        /// Exports log file and system info file to provided path.
        /// </summary>
        void ExportLogAndSystemInfo(string logsExportPath);

        /// <summary>
        /// Gets the report url
        /// </summary>
        /// <returns>Report Url</returns>
        string GetReportUrl();
    }
}
