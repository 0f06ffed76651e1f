namespace Sollenix.Global.Model.FilteringLog
{
    /// <summary>
    /// LogRule class is a model for log filter rule's info for log viewer.
    /// </summary>
    public class LogRule
    {
        /// <summary>
        /// Gets or sets the filter identifier.
        /// </summary>
        public int FilterId { get; set; }

        /// <summary>
        /// Gets or sets the filtering rule.
        /// </summary>
        /// <value>
        /// The filtering rule.
        /// </value>
        public string Rule { get; set; }

        /// <summary>
        /// Does the equals by compare hash codes.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a LogRule, including null, compares unequal, so the result is
            // false rather than an exception.
            var logRule = obj as LogRule;
            // Rule texts are compared only through their hash codes, never directly. A null Rule
            // gives hash 0 whatever the FilterId, so two null-rule entries match when their
            // FilterIds match.
            return logRule != null && this.GetHashCode() == logRule.GetHashCode() &&
                   this.FilterId == logRule.FilterId;
        }

        /// <summary>
        /// Hashcode function uses Filter identifier XOR FilterRule string GetHashCode().
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() => this.FilterId ^ this.Rule?.GetHashCode() ?? 0;
    }
}
