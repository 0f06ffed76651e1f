/*
 * A TinyMessenger message carrying a filter rule's new and old text along with its sender, all set
 * once in the constructor and read-only afterwards.
 */
using TinyMessenger;

namespace Sollenix.Filter.Api
{
    public class BrowserApiFilterRuleChangedMessage : ITinyMessage
    {
        public BrowserApiFilterRuleChangedMessage(object sender, string newRuleText, string oldRuleText)
        {
            Sender = sender;
            NewRuleText = newRuleText;
            OldRuleText = oldRuleText;
        }

        public object Sender { get; private set; }

        public string NewRuleText { get; private set; }

        public string OldRuleText { get; private set; }
    }
}
