using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.DomainModels
{
    /// <summary>
    /// Complement exclusions service
    /// </summary>
    public interface IComplementDomainService
    {
        /// <summary>
        /// Complements any incoming exclusions
        /// </summary>
        /// <param name="domains">incoming exclusions</param>
        /// <param name="domainsListType">exclusions type</param>
        /// <returns>exclusions</returns>
        DomainsList ComplementExclusions(DomainsList domains, DomainsListType domainsListType);

        /// <summary>
        /// Gets registrable domain
        /// </summary>
        string GetRegistrableDomain(string host);
    }
}
