namespace Sollenix.UI.SciterMapping.Mapping.Updates
{
    using System.Collections.Generic;
    using SolleNix.Sciter.Types;
    using Google.Protobuf.Collections;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Map results of entities updates to general update status;
    /// Such as <see cref="EntityUpdateStatus"/>
    /// </summary>
    public static class EntitiesUpdatesResultToUpdateStatusMapper
    {
        /// <summary>
        /// Status priority;
        /// The higher a status; the more he affects on result value;
        /// </summary>
        private static readonly Dictionary<EntityUpdateStatus, int> STATUS_PRIORITY = new Dictionary<EntityUpdateStatus, int>
        {
            { EntityUpdateStatus.NoUpdates, 0 },
            { EntityUpdateStatus.UpToDate, 1 },
            { EntityUpdateStatus.SuccessfullyUpdated, 2 },
            { EntityUpdateStatus.FailedToUpdate, 3 }
        };

        /// <summary>
        /// Maps values of entities updates to general update status;
        /// General status depends on API and WebUI contexts;
        /// If where are no updates; General update status <see cref="EntityUpdateStatus.NoUpdates" /> will be reported;
        /// If all entities are successfully up to date and nothing to restart; API Status will be <see cref="EntityUpdateStatus.UpToDate"/>;
        /// If we have restart required updates;
        /// API Status will be <see cref="EntityUpdateStatus.SuccessfullyUpdated"/>;
        /// If we have failed updates; API Status will be <see cref="EntityUpdateStatus.FailedToUpdate"/>;
        /// The first restart required or failed result found is returned at once;
        /// </summary>
        /// <param name="source">Source to  map from</param>
        public static EntityUpdateStatus Map(RepeatedField<EntityUpdateResult> source)
        {
            // With an empty list the loop never runs and the result stays not updated.
            EntityUpdateStatus result = EntityUpdateStatus.NoUpdates;
            foreach (EntityUpdateResult entityUpdateResult in source)
            {
                // A status missing from the priority table is skipped and cannot change the
                // result.
                if (STATUS_PRIORITY.TryGetValue(entityUpdateResult.UpdateStatus, out int updateStatusPriority))
                {
                    int resultStatusPriority = STATUS_PRIORITY[result];
                    // Only a strictly higher priority replaces the result. For example, up to date
                    // followed by not updated stays up to date.
                    if (updateStatusPriority > resultStatusPriority)
                    {
                        result = entityUpdateResult.UpdateStatus;
                        // Restart required or failed stops the scan at once, so a later failure
                        // does not override an earlier restart required. For example, restart
                        // required followed by failed yields restart required.
                        if (result == EntityUpdateStatus.SuccessfullyUpdated || result == EntityUpdateStatus.FailedToUpdate)
                        {
                            Logger.Verbose(string.Format("Found {0} result; Other entities states does not affect on result application status",
                                result));
                            return result;
                        }
                    }
                }
            }

            return result;
        }
    }
}
