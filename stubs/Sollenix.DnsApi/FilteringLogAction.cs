// Plain stand-in for the DNS filtering library: the filtering-log rule generator. Rule templates come from the
// native library, so this generator offers none.
using System;
using System.Collections.Generic;
using Sollenix.Dns.AGDnsApi;
using Sollenix.Dns.Api.DnsProxyServer.EventArgs;

namespace Sollenix.Dns.Api.FilteringLogAction
{
    public class FilteringLogAction
    {
        public List<string> RuleTemplates { get; set; } = new List<string>();
        public ag_rule_generation_options AllowedOptions { get; set; }
        public ag_rule_generation_options RequiredOptions { get; set; }
        public bool IsBlocking { get; set; }
    }

    public interface IFilteringLogRuleGenerator : IDisposable
    {
        FilteringLogAction GetFilteringLogAction();

        string GenerateRuleFromTemplate(string template, ag_rule_generation_options options);
    }

    public class FilteringLogRuleGenerator : IFilteringLogRuleGenerator
    {
        private readonly DnsRequestProcessedEventArgs eventArgs;

        public FilteringLogRuleGenerator(DnsRequestProcessedEventArgs eventArgs)
        {
            this.eventArgs = eventArgs;
        }

        /// <summary>Null: no action, so the service offers no rule for the request.</summary>
        public FilteringLogAction GetFilteringLogAction()
        {
            return null;
        }

        public string GenerateRuleFromTemplate(string template, ag_rule_generation_options options)
        {
            return null;
        }

        public void Dispose()
        {
        }
    }
}
