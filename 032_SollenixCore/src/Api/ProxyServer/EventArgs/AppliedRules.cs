/*
 * Plain data holder for the rules applied to one request. It has single-rule slots for the URL,
 * referrer and content rules, and a list for each kind of modifier rule. No property is
 * initialized, so each one stays null until it is set.
 */
using System.Collections.Generic;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    /// <summary>The rules the core applied to one request.</summary>
    public class AppliedRules
    {
        /// <summary>
        /// A null slot or list means no rule of that kind was set, so readers must test for null,
        /// as RulesToPtr in Helpers does.
        /// </summary>
        public FilterRule BasicUrl { get; set; }
        public FilterRule ReferrerUrl { get; set; }
        public FilterRule BasicContent { get; set; }
        public List<FilterRule> Replace { get; set; }
        public List<FilterRule> Csp { get; set; }
        public List<FilterRule> Stealth { get; set; }
        public List<FilterRule> Badfilter { get; set; }
        public List<FilterRule> Extension { get; set; }
        public List<FilterRule> Hls { get; set; }
        public List<FilterRule> Jsonprune { get; set; }
        public List<FilterRule> Permissions { get; set; }
        public List<FilterRule> ReferrerPolicy { get; set; }
        public List<FilterRule> RemoveHeader { get; set; }
        public List<FilterRule> RemoveParam { get; set; }
        public List<FilterRule> UrlTransform { get; set; }
        public List<FilterRule> XmlPrune { get; set; }
    }
}
