using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sollenix.Filter.Rules
{
    /// <summary>
    /// Holds the script rules (domains#%#script) and builds the scripts that run on a domain: those of the
    /// blocking rules permitted on it, less the ones an exception rule (#@%#) with the same script names.
    /// </summary>
    public class ScriptFilter
    {
        private readonly List<ScriptFilterRule> m_Rules = new List<ScriptFilterRule>();
        private readonly object m_SyncRoot = new object();

        public void AddRule(ScriptFilterRule rule)
        {
            lock (m_SyncRoot)
            {
                m_Rules.Add(rule);
            }
        }

        public void RemoveRule(ScriptFilterRule rule)
        {
            lock (m_SyncRoot)
            {
                m_Rules.Remove(rule);
            }
        }

        public void ClearRules()
        {
            lock (m_SyncRoot)
            {
                m_Rules.Clear();
            }
        }

        /// <summary>
        /// The scripts for the domain, one a line (empty when none applies).
        /// </summary>
        public string BuildInjectionContent(string domainName)
        {
            var builder = new StringBuilder();
            foreach (var script in GetScripts(domainName))
            {
                builder.AppendLine(script);
            }
            return builder.ToString();
        }

        /// <summary>
        /// The scripts for the domain in one script element (empty when none applies).
        /// </summary>
        public string BuildScriptRules(string domainName)
        {
            var content = BuildInjectionContent(domainName);
            return content.Length == 0 ? string.Empty : "<script type=\"text/javascript\">\r\n" + content + "</script>";
        }

        private List<string> GetScripts(string domainName)
        {
            lock (m_SyncRoot)
            {
                var permitted = m_Rules.Where(rule => domainName != null && rule.IsPermittedDomain(domainName)).ToList();
                var excepted = new HashSet<string>(permitted.Where(rule => rule.IsWhiteListRule).Select(rule => rule.ScriptText));
                return permitted.Where(rule => !rule.IsWhiteListRule && !excepted.Contains(rule.ScriptText))
                    .Select(rule => rule.ScriptText).Distinct().ToList();
            }
        }
    }
}
