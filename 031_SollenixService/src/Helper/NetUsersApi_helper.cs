namespace Sollenix.Service.Helper
{
    /// <summary>
    /// The account right ManagedUsersService looks for among the names NetUsersApi.GetRights returns (declared
    /// nowhere in the first commit): Windows' LSA right name, as LocalSecurityAuthorityRights holds the others.
    /// </summary>
    internal static class NetUsersApi_helper
    {
        /// <summary>
        /// Denies a user access to the computer from the network.
        /// </summary>
        internal const string SE_DENY_NETWORK_LOGON = "SeDenyNetworkLogonRight";
    }
}
