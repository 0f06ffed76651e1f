namespace Sollenix.Filter.Rules
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Commons.Utils;

    /// <summary>
    /// User scripts having filter code included are stored inside script rules. 
    /// These rules are used to inject the user-defined scripts into pages.
    /// 
    /// Source rule -> #%#alert("123") 
    /// Short syntax -> example.org,test.com#%#alert("123")
    /// </summary>
    public class ScriptFilterRule : FilterRule
    {		
		/// <summary>
        /// All script rule masks. 
        /// </summary>
        private const string MASK_SCRIPT_RULE = "#%#";
        /// <summary>
        /// The exception mask "#@%#" is longer than "#%#", and RULE_MARKERS is sorted by length
        /// descending so it is tried first.
        /// </summary>
        private const string MASK_SCRIPT_EXCEPTION_RULE = "#@%#";
		
        /// <summary>
        /// Rule marker first char
        /// </summary>
        private const char RULE_MARKER_FIRST_CHAR = '#';

        /// <summary>
        /// List of rules
        /// </summary>
        private static readonly List<string> RULE_MARKERS = new List<string>
            {
                MASK_SCRIPT_EXCEPTION_RULE,
                MASK_SCRIPT_RULE
            }
            .OrderByDescending(marker => marker.Length)
            .ToList();

        /// <summary>
        /// Checks if ruleText contains script filtering rules
        /// </summary>
        /// <param name="ruleText">Rule text</param>
        /// <returns>true if is script filter rule</returns>
        public static bool IsScriptFilterRule(string ruleText)
        {
            // Only the presence of a marker is checked here; the domain part and script text are
            // not validated.
            return FindRuleMarker(ruleText, RULE_MARKERS, RULE_MARKER_FIRST_CHAR) != null;
        }
		
        /// <summary>
        /// Creates Script filter rule instance
        /// </summary>
        /// <param name="ruleText">Source rule text</param>
        /// <param name="filterId">Filter id</param>
        /// <exception cref="ArgumentException">Throws argument exception in case rule is incorrect</exception>
        public ScriptFilterRule(string ruleText, int filterId)
            : base(ruleText, filterId)
        {
            var ruleMarker = FindRuleMarker(ruleText, RULE_MARKERS, RULE_MARKER_FIRST_CHAR);
            if (ruleMarker == null)
            {
                throw new ArgumentException("RuleText does not contain a script rule marker " + ruleText);
            }

            // The marker was found by FindRuleMarker, so a negative index is only expected if that
            // search and this ordinal search disagree.
            int markerIndex = ruleText.IndexOf(ruleMarker, StringComparison.Ordinal);
            if (markerIndex < 0)
            {
                throw new ArgumentException("Cannot find a rule mask " + ruleMarker + " in the rule: " + ruleText);
            }

            // Only "#@%#" marks an exception; every other accepted marker yields a blocking script
            // rule.
            IsWhiteListRule = StringUtils.Equals(ruleMarker, MASK_SCRIPT_EXCEPTION_RULE);

            // For script rule domains part is optional
            if (markerIndex > 0)
            {
                // Everything before the marker is the comma-separated domain list, e.g.
                // "example.org,test.com" in "example.org,test.com#%#alert(1)".
                var shortcutForDomains = ruleText.Substring(0, markerIndex);
                LoadDomains(shortcutForDomains);
            }
            // The script is everything after the marker, so for "#%#alert(1)" the marker index is
            // 0, no domains are loaded and ScriptText is "alert(1)".
            ScriptText = ruleText.Substring(markerIndex + ruleMarker.Length);
        }

        /// <summary>
        /// Script text
        /// </summary>
        public string ScriptText { get; private set; }
    }
}
