namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Members match HostsRuleBlockingMode in name and order, so a cast by number lands on the
    /// like-named member.
    /// </summary>
    public enum AdblockRuleBlockingMode
    {
        /// <summary>
        /// Refused / Null address
        /// </summary>
        Refused,

        /// <summary>
        /// Non existent domain
        /// </summary>
        NxDomain,

        /// <summary>
        /// Address
        /// </summary>
        Address,

        /// <summary>
        /// Unspecified address ::
        /// </summary>
        UnspecifiedAddress
    }
}
