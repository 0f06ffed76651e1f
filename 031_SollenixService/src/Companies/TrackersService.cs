using System.Collections.Generic;
using System.Linq;
using SolleNix.Utils.Base.Network;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Settings;

namespace Sollenix.Service.Companies
{
    /// <summary>
    ///  Service to work with trackers
    /// </summary>
    public class TrackersService : ITrackersService
    {
        private List<string> trackedDomains;
        private readonly IPreferencesService preferencesService;
        /// <summary>
        /// Only trackers in these category ids are counted as tracking domains.
        /// </summary>
        private static readonly int[] contentTypesIds = {6, 101, 15};
        private bool isInitialized;
        private readonly object syncObj = new object();

        /// <summary>
        /// Constructor
        /// </summary>
        public TrackersService(IPreferencesService preferencesService)
        {
            this.preferencesService = preferencesService;
            UpdateTrackersFromDatabase();
            IsInitialized = true;
        }

        /// <summary>
        /// Checks that the domain is used for tracking
        /// </summary>
        /// <param name="domain">Domain</param>
        /// <returns>True if the domain belongs to a tracker</returns>
        public bool IsDomainBelongToTracker(string domain)
        {
            lock (syncObj)
            {
                // Reads under the lock because an update replaces the list wholesale.
                return UrlUtils.IsDomainOrSubDomain(domain, trackedDomains);
            }
        }

        /// <summary>
        /// Updates local storage with trackers taken from the database
        /// </summary>
        public void UpdateTrackersFromDatabase()
        {
            lock (syncObj)
            {
                var filteredTackers = preferencesService.GetTrackers().Where(x => contentTypesIds.Contains(x.CategoryId));
                var trackerDomainList = new List<string>();
                foreach (var tracker in filteredTackers)
                {
                    trackerDomainList.AddRange(tracker.Domains);
                }

                // The new list is built first and then swapped in with a single assignment.
                trackedDomains = trackerDomainList;
            }
        }

        public bool IsInitialized
        {
            get => isInitialized;
            set => isInitialized = value;
        }
    }
}
