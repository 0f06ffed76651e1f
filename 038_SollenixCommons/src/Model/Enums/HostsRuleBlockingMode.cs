namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Members match AdblockRuleBlockingMode in name and order, so a cast by number lands on the
    /// like-named member.
    /// </summary>
    public enum HostsRuleBlockingMode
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
        UnspecifiedAddress,

        // Appended: the modes MigrationAdvancedSettingsToWindowsAdvancedSettings2 maps from (values unknown).
        DnsTunnelingBlock,
        Default,
        Unspecified,
        CustomIp
    }
}
