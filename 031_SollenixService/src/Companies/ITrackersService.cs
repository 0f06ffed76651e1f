namespace Sollenix.Service.Companies
{
    /// <summary>
    /// Provides information about trackers
    /// </summary>
    public interface ITrackersService
    {
        /// <summary>
        /// Determines whether domain belongs to one of trackers list
        /// </summary>
        /// <param name="domain">Domain to check on</param>
        /// <returns>True if domain belongs to one of trackers lists</returns>
        bool IsDomainBelongToTracker(string domain);

        /// <summary>
        /// Downloads the file from our servers to update local database (<see cref="AdBlocker.FilterSubscription"/> of special type - Tracking)
        /// </summary>
        void UpdateTrackersFromDatabase();
    }
}
