using Sollenix.Network.Messages;

namespace Sollenix.Service.Configuration
{
    /// <summary>
    /// Service to create a <see cref="Sollenix.Network.Messages.BrowserApiSendWebsiteReportMessage"/>.
    /// </summary>
    public interface IReportUrlService
    {
        /// <summary>
        /// Creates an url to create a report.
        /// </summary>
        /// <param name="reportMessage">The message with data.</param>
        /// <returns>An url to report site/rule.</returns>
        string CreateReportUrl(BrowserApiSendWebsiteReportMessage reportMessage);
    }
}
