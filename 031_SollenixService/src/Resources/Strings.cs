using System.Collections.Generic;

namespace Sollenix.Service.Resources
{
    /// <summary>
    /// Log message templates that StatisticsService reads by name from a Strings resource the first commit does not
    /// hold; written in plain form from the names and the arguments the callers pass ({n} in their order).
    /// </summary>
    internal static class Strings
    {
        private static readonly Dictionary<string, string> Templates = new Dictionary<string, string>
        {
            { "MultiApplicationNotFource_Warning_Log_Message", "Multi application {0} not found" },
            { "SubdomainEntryNotFound_Warning_Log_Message", "Subdomain entry {0} not found" },
            { "CompanyAndDomainAreSet_Trace_Log_Message", "Company {0} ({1}) and domain {2} ({3}) are already set for {4}" },
            { "SubdomainNotFound_Warning_Log_Message", "Subdomain {0} not found" },
            { "CompanyNotFor_Warning_Log_Message", "Company not found for {0}" },
            { "DomainNotFor_Warning_Log_Message", "Domain not found for {0}" },
            { "CompanyNotFound_Trace_Log_Message", "Company {0} not found" },
        };

        public static string Get(string name)
        {
            return Templates.TryGetValue(name, out var template) ? template : name;
        }
    }
}
