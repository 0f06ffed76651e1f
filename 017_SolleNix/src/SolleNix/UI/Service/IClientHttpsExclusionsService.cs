using Sollenix.Global.Model.Domains;
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Manages HTTPS exclusions; the changing calls return the new view state to redraw.
    /// </summary>
    public interface IClientHttpsExclusionsService
    {
        /// <summary>
        /// Export HTTPS Exclusions to File.
        /// </summary>
        /// <param name="path">File name with full path.</param>
        void ExportHttpsExclusions(string path);

        /// <summary>
        /// Gets the current state of HTTPS exclusions
        /// </summary>
        DomainsViewState HttpsExclusionsDomainsViewState { get; }

        /// <summary>
        /// Adds or updates exclusions with the data provided
        /// </summary>
        DomainsViewState AddOrUpdateExclusions(Domains domains);

        /// <summary>
        /// Deletes domains that are provided
        /// </summary>
        DomainsViewState DeleteExclusions(Domains domains);

        /// <summary>
        /// Returns a part of certain DomainsListView
        /// </summary>
        DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType);

        /// <summary>
        /// Tells if the exclusion is already defined
        /// </summary>
        bool IsHttpsExclusionExists(string domain);

        /// <summary>
        /// Imports rules from file
        /// </summary>
        DomainsViewState ImportHttpsExclusions(string path);

        /// <summary>
        /// Complements the current HTTPS exclusions with the new domains
        /// </summary>
        Domains ComplementExclusions(Domains domains);
    }
}
