/*
 * Pairs a user rule's text with an optional filter name; equality and hashing use only the rule
 * text.
 */
namespace Sollenix.UI.Model
{
    using System;

    using Sollenix.Commons.Localization;
    using Sollenix.UI.Properties;

    /// <summary>
    /// User filter rule.
    /// </summary>
    public class RuleUI
    {
        /// <summary>
        /// Rule text
        /// </summary>
        public string Rule { get; set; }

        /// <summary>
        /// Filter name related to the rule
        /// </summary>
        public string Filter { get; set; }

        public override string ToString()
        {
            // Example: rule "||x^" with filter "Base" prints "||x^ (Base)"; with a null or empty
            // filter it prints just the rule.
            return string.IsNullOrEmpty(Filter) ? Rule : Rule + " (" + Filter + ")";
        }

        public override bool Equals(object obj)
        {
            var other = obj as RuleUI;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        private bool Equals(RuleUI other)
        {
            // Filter is ignored, so the same rule under two filters compares equal, and two null
            // rules are also equal.
            return string.Equals(Rule, other.Rule);
        }

        public override int GetHashCode()
        {
            // A null rule hashes to 0, which keeps hashing consistent with the equality above.
            return Rule?.GetHashCode() ?? 0;
        }
    }
}
