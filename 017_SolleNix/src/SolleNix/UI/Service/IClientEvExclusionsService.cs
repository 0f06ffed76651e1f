using Sollenix.Global.Model.Domains;
using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Manages Extended Validation bypass exclusions; the changing calls return the new view state
    /// to redraw.
    /// </summary>
    public interface IClientEvExclusionsService
    {
        /// <summary>
        /// Export Extended Validation Bypass Exclusions to file.
        /// </summary>
        /// <param name="path">File name with full path.</param>
        void ExportEvExclusions(string path);

        /// <summary>
        /// Gets the current state of Extended Validation Bypass exclusions
        /// </summary>
        DomainsViewState EvExclusionsDomainsViewState { get; }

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
        bool IsEvExclusionExists(string domain);

        /// <summary>
        /// Imports rules from file
        /// </summary>
        DomainsViewState ImportEvExclusions(string path);
    }
}
