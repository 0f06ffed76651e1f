namespace Sollenix.Service.DomainModels
{
    /// <summary>
    /// The domain-list defaults DomainsListService reads as ServiceResources.*; the values are not in the
    /// first commit: each stands as its own name.
    /// </summary>
    internal static class ServiceResources
    {
        /// <summary>
        /// The product's control panel, kept out of HTTPS filtering by default.
        /// </summary>
        internal const string Filters_Domains_Control_Panel = nameof(Filters_Domains_Control_Panel);
    }
}
