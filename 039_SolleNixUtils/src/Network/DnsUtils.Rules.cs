namespace Sollenix.Commons.Network
{
    /// <summary>
    /// DNS filtering rules
    /// </summary>
    public abstract partial class DnsUtils
    {
        /// <summary>
        /// Cosmetic and script rule separators: a DNS filter works on host names only, so rules
        /// with them do not apply
        /// </summary>
        private static readonly string[] NON_DNS_RULE_SEPARATORS = { "##", "#@#", "#?#", "#$#", "#%#", "$$" };

        /// <summary>
        /// Whether the text is a rule a DNS filter can apply: not empty, and no
        /// cosmetic, script or HTML rule
        /// </summary>
        public static bool IsRuleValid(string ruleText)
        {
            if (string.IsNullOrWhiteSpace(ruleText))
            {
                return false;
            }

            foreach (var separator in NON_DNS_RULE_SEPARATORS)
            {
                if (ruleText.Contains(separator))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
