/*
 * Sends an unsolicited state message to the extension. It builds the same ApplicationStateDto as
 * the getCurrentAppState command and hands it to the host as if it were answering a request, with
 * the feedback action's text in Parameters.
 */
using Sollenix.BrowserExtensionHost.AssistantApi;
using Sollenix.BrowserExtensionHost.Messages;

namespace Sollenix.BrowserExtensionHost.Feedback
{
    /// <summary>
    /// Pushes the application's state to the extension without a request.
    /// </summary>
    public class FeedbackService : IFeedbackService
    {
        private readonly IHost host;

        private readonly IAppStateCacheService appStateCache;

        public FeedbackService(IHost host, IAppStateCacheService appStateCache)
        {
            this.host = host;
            this.appStateCache = appStateCache;
        }

        public void UpdateApplicationState(FeedbackAction feedbackAction)
        {
            var response = ResponseMessage.CreateAppStateResponseMessage();
            response.ApplicationStateDto = CommandHandlers.GetApplicationState(this.appStateCache);
            response.Parameters = feedbackAction.ToString();
            // Goes through the same host method as request replies, so it reaches the extension by
            // the same output path.
            this.host.OnRequestMessageProcessed(response);
        }

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
