namespace Sollenix.Network.Messages
{
    using System.Collections.Generic;

    using TinyMessenger;

    /// <summary>
    /// Published when the browser API adds or removes a user rule (url: the page it was made on); the
    /// ad-blocking subscription service moves the rule texts into the user filter.
    /// </summary>
    public class BrowserApiFilterRuleChangedMessage : ITinyMessage
    {
        public BrowserApiFilterRuleChangedMessage(object sender, string newRuleText, string oldRuleText, string url)
        {
            Sender = sender;
            NewRuleTexts = newRuleText == null ? null : new List<string> { newRuleText };
            OldRuleTexts = oldRuleText == null ? null : new List<string> { oldRuleText };
        }

        public object Sender { get; }

        public List<string> NewRuleTexts { get; }

        public List<string> OldRuleTexts { get; }
    }
}
