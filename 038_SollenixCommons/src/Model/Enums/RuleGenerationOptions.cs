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
        DnsType = 32
    }
}
