/*
 * Describes one filter rule: its text, a urlfilter_status_t status, rule flags, a rule type and
 * the integer id of its filter.
 */
using Sollenix.Core.AGApi.urlfilter;

namespace Sollenix.Core.Api.ProxyServer.EventArgs
{
    public class FilterRule
    {
        public string RuleText { get; set; }

        public urlfilter_status_t Status { get; set; }

        public RuleFlag Flags { get; set; }

        public RuleType Type { get; set; }

        public int FilterId { get; set; }
    }
}
