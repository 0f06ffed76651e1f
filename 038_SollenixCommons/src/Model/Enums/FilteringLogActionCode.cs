namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Block is 0, the value of an uninitialized field of this type.
    /// </summary>
    public enum FilteringLogActionCode
    {
        /// <summary>
        /// Request was blocked
        /// </summary>
        Block,

        /// <summary>
        /// Request was unblocked
        /// </summary>
        Unblock,

        /// <summary>
        /// A DNS request that was blocked, and one that was not (031's DnsRuleGenerationFacade); appended with the
        /// next free values, which are not in the first commit.
        /// </summary>
        DnsBlockedRequest,

        DnsAllowedRequest
    }
}
