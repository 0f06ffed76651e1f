namespace Sollenix.Network.Messages
{
    using System.Collections.Generic;

    using TinyMessenger;

    /// <summary>
    /// Published when the browser API adds or removes a user rule, changes a domain's filtering status (url), or
    /// the extension host removes the rules of a page; the ad-blocking subscription service moves the rule texts
    /// into the user filter and tells the UI.
    /// </summary>
    public class BrowserApiFilterRuleChangedMessage : ITinyMessage
    {
        public BrowserApiFilterRuleChangedMessage(object sender, string newRuleText, string oldRuleText, string url)
        {
            Sender = sender;
            NewRuleTexts = newRuleText == null ? null : new List<string> { newRuleText };
            OldRuleTexts = oldRuleText == null ? null : new List<string> { oldRuleText };
            FilteringStatusChangedDomain = url;
        }

        public BrowserApiFilterRuleChangedMessage(object sender, List<string> removedRuleTexts, string urlForRemovingRules)
        {
            Sender = sender;
            OldRuleTexts = removedRuleTexts;
            UrlForRemovingRules = urlForRemovingRules;
        }

        public object Sender { get; }

        public List<string> NewRuleTexts { get; }

        public List<string> OldRuleTexts { get; }

        public string FilteringStatusChangedDomain { get; }

        public string UrlForRemovingRules { get; }
    }
}
