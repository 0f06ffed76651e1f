using System;
using System.Collections.Generic;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.Service.DomainModels
{
    using Domain = Sollenix.Global.Model.Protobuf.Domain;
    /// <summary>
    /// Domains list service
    /// </summary>
    public interface IDomainsListService
    {
        /// <summary>
        /// Gets domains list by domains list type
        /// </summary>
        /// <param name="domainsListType">domains list type</param>
        /// <returns>domains list</returns>
        DomainsList GetDomainsList(DomainsListType domainsListType);

        /// <summary>
        /// Gets default Https domain list
        /// </summary>
        List<string> GetDefaultHttpsDomainList();

        /// <summary>
        /// Save domains list by domains list type
        /// </summary>
        /// <param name="domainsList">domains list</param>
        /// <param name="domainsListType">domains list type</param>
        void SaveDomainsList(DomainsList domainsList, DomainsListType domainsListType);

        /// <summary>
        /// Export domains list to file path
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="domainsListType">domains list type</param>
        void ExportDomainsList(string path, DomainsListType domainsListType);

        /// <summary>
        /// Import domains list from file path
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="domainsListType">domains list type</param>
        /// <returns>imported domains</returns>
        DomainsList ImportDomainsList(string path, DomainsListType domainsListType);

        /// <summary>
        /// Creates filter rules by domains list type and action for converting domain to filter rule
        /// </summary>
        /// <param name="domainsListType">domains list type</param>
        /// <param name="domainToRuleConversion">action for converting domain to filter rule</param>
        /// <returns>Filter rules</returns>
        IEnumerable<string> CreateFilterRules(DomainsListType domainsListType, Func<Domain, string> domainToRuleConversion);

        /// <summary>
        /// Gets domains lists filter's id by domains list type
        /// </summary>
        /// <param name="domainsListType">domains list type</param>
        /// <returns>filter's id</returns>
        int GetDomainsListsFilterId(DomainsListType domainsListType);

        /// <summary>
        /// Add or update domains 
        /// </summary>
        /// <param name="domainsToAddOrUpdate">domains to add or update</param>
        /// <param name="currentPage">current exclusions page</param>
        /// <param name="domainsListType">domains list type</param>
        /// <returns>exclusions state</returns>
        DomainsState AddOrUpdateDomains(DomainsList domainsToAddOrUpdate, uint currentPage, DomainsListType domainsListType);

        /// <summary>
        /// Delete domains
        /// </summary>
        /// <param name="domainsToDelete">domains to delete</param>
        /// <param name="currentPage">current exclusions page</param>
        /// <param name="domainsListType">domains list type</param>
        /// <returns>exclusions state</returns>
        DomainsState DeleteDomains(DomainsList domainsToDelete, uint currentPage, DomainsListType domainsListType);

        /// <summary>
        ///  Gets exclusions state
        /// </summary>
        /// <param name="page">current exclusions page</param>
        /// <param name="searchQuery">search parameter</param>
        /// <param name="domainsListType">domains list type</param>
        /// <returns>exclusions state</returns>
        DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType);

        /// <summary>
        /// Checks whether there are domains
        /// </summary>
        /// <param name="domain">domain</param>
        /// <param name="domainsListType">domains list type</param>
        bool IsDomainExists(string domain, DomainsListType domainsListType);
    }
}
