namespace Sollenix.Service.Helper
{
    /// <summary>
    /// These are the LSA account right and privilege names as returned by GetRights, compared as
    /// plain strings.
    /// </summary>
    public class LocalSecurityAuthorityRights
    {
        /// <summary>
        /// Determines whether a user can log on to the computer to start a service process. 
        /// </summary>
        public const string LOGON_AS_SERVICE = "SeServiceLogonRight";
        /// <summary>
        /// Determines whether a user can log on to the computer by using a batch-queue facility, such as the task scheduler service.
        /// </summary>
        public const string LOGON_AS_BATCH_JOB = "SeBatchLogonRight";
        /// <summary>
        /// Determines whether a user can log on to a computer interactively.
        /// </summary>
        public const string INTERACTIVE_LOGON = "SeInteractiveLogonRight";
        /// <summary>
        /// Determines whether a user can connect to the computer from the network. 
        /// </summary>
        public const string NETWORK_LOGON = "SeNetworkLogonRight";
        /// <summary>
        /// Add log entries, such as those used by the Telephony service. A user with this right can make entries in the security log. 
        /// </summary>
        public const string GENERATE_SECURITY_AUDITS = "SeAuditPrivilege";
    }
}
