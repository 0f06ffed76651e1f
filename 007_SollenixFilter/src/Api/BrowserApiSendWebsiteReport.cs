/*
 * A TinyMessenger message whose sender is fixed at construction, while the referrer, user agent
 * and page URL are set freely afterwards.
 */
using TinyMessenger;

namespace Sollenix.Filter.Api
{
    public class BrowserApiSendWebsiteReport : ITinyMessage
    {
        public BrowserApiSendWebsiteReport(object sender)
        {
            Sender = sender;
        }

        public string Referrer { get; set; }

        public string UserAgent { get; set; }

        public string PageUrl { get; set; }

        public object Sender { get; private set; }
    }
}
