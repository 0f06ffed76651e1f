using System.Collections.Generic;
using Sollenix.Global.Model.Settings;

namespace Sollenix.Service.Companies
{
    /// <summary>
    /// Service that contains information about companies and service to determine the owner company of a domain
    /// </summary>
    public interface ICompaniesService
    {
        /// <summary>
        /// Gets information about company by domain
        /// </summary>
        /// <param name="domain">Domain to get company information</param>
        /// <returns><see cref="Company"/> if exists, otherwise null.</returns>
        Company GetDomainOwner(string domain);

        /// <summary>
        /// Gets the company by company identifier.
        /// </summary>
        /// <param name="companyId">The company identifier.</param>
        /// <returns><see cref="Company"/> if exists, otherwise null.</returns>
        Company GetCompanyByCompanyId(string companyId);

        /// <summary>
        /// Download a file from the SolleNix servers and save it in the local database
        /// </summary>
        void UpdateCompaniesFromDatabase();

        /// <summary>
        /// A list of companies where the key is a domain name and the value is a <see cref="Company"/>.
        /// </summary>
        SortedList<string, Company> DomainCompanyMap { get; }
    }
}
