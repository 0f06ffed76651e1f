using System;

namespace Sollenix.Service.Models.Model.FilteringLog
{
    /// <summary>
    /// The data structure representing a single applied rule in the filtering log.
    /// </summary>
    public class LogRule
    {
        /// <summary>
        /// Gets or sets a request ID that is used for Chromium-based browser and to send messages to extension
        /// </summary>
        /// <value>
        /// Guid
        /// </value>
        public Guid RequestArgId { get; set; }

        /// <summary>
        /// Gets or sets the filter identifier.
        /// </summary>
        public int FilterId { get; set; }

        /// <summary>
        /// Gets the rule text.
        /// </summary>
        public string Rule { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // An exact type match is required, so a subclass instance never equals a LogRule.
            if (obj.GetType() != typeof(LogRule))
            {
                return false;
            }

            return AreEqual((LogRule)obj);
        }

        /// <summary>
        /// Equality ignores RequestArgId, so the same rule from the same filter counts once across
        /// different requests.
        /// </summary>
        private bool AreEqual(LogRule other)
        {
            return FilterId == other.FilterId && string.Equals(Rule, other.Rule);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var rule = Rule;
                // This hashes the same two fields Equals compares. A null Rule adds 0, matching
                // string.Equals treating two nulls as equal. For example, FilterId 2 gives 794 XOR
                // the rule's hash.
                int result = FilterId * 397 ^ (rule != null ? rule.GetHashCode() : 0);
                return result;
            }
        }
    }
}
