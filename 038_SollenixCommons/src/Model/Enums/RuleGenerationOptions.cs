using System;

namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Flags with no zero member: 0 means no options; e.g. AllDomains | Thirdparty is 5.
    /// </summary>
    [Flags]
    public enum RuleGenerationOptions
    {
        AllDomains = 1,
        Important = 2,
        Thirdparty = 4,
        Appname = 8,
        Removeparam = 16,
        DnsType = 32,

        // The DNS rule options 031's DnsRuleGenerationFacade maps from the DNS library's; appended with the next
        // free flags (their values are not in the first commit).
        ClientIpAddress = 64,
        SimilarOptions = 128
    }
}
