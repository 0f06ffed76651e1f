namespace Sollenix.Service.DomainModels
{
    /// <summary>
    /// Log texts ComplementDomainService reads by name from a Strings class of this folder that the first
    /// commit does not hold; written in plain form from the names and the arguments the callers pass.
    /// </summary>
    internal static class Strings
    {
        internal const string ComplementDomains_Complement_FromSystemWide_Error = "ComplementDomainService: cannot complement the domains list";
        internal const string ComplementDomains_PublicSuffixes_Is_Null = "ComplementDomainService: public suffixes are null";
        internal const string ComplementDomains_PublicSuffixes_Failed_To_Parse_from_ResourceText = "ComplementDomainService: cannot read the public suffixes";
        internal const string ComplementDomains_SearchRegistrableDn_Host_Null_Error = "ComplementDomainService: host is null or empty";
        internal const string ComplementDomains_SearchRegistrableDn_NullCritical = "ComplementDomainService: {0} has fewer than two labels";
        internal const string ComplementDomains_SearchRegistrableDn_Null_Error = "ComplementDomainService: {0} is a public suffix or has none";
        internal const string ComplementDomains_PublicSuffixes_Dictionary_Is_Null = "ComplementDomainService: no public suffixes to look up {0}";
        internal const string ComplementDomains_PublicSuffix_Match_Not_Found_Return_TLD = "ComplementDomainService: no public suffix matches {0}, taking {1}";
    }
}
