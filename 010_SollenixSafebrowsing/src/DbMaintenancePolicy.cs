using System;

namespace Sollenix.Safebrowsing {
    /// <summary>
    /// Settings for idle-based and periodic vacuum and reindex. Defaults come from
    /// SafebrowsingConstants.
    /// </summary>
    public class DbMaintenancePolicy {
        public DbMaintenancePolicy() {
            IdleTimeBeforeReindex = SafebrowsingConstants.IdleTimeBeforeReindex;
            IdleTimeBeforeVacuum = SafebrowsingConstants.IdleTimeBeforeVacuum;
            VacuumPeriod = SafebrowsingConstants.VacuumPeriod;
            ReindexPeriod = SafebrowsingConstants.ReindexPeriod;
            DbMaintenanceTimerPeriod = SafebrowsingConstants.DB_MAINTENANCE_TIMER_PERIOD;
        }

        /// <summary>
        /// Milliseconds. The default is 3600000, which is one hour.
        /// </summary>
        public int DbMaintenanceTimerPeriod { get; set; }

        /// <summary>
        /// If no requests were performed during specified amount of time, then perform vacuum to reduce database size
        /// </summary>
        public TimeSpan IdleTimeBeforeVacuum { get; set; }

        /// <summary>
        /// If no requests were performed during specified amount of time, then perform reindex to improve quering performance
        /// </summary>
        public TimeSpan IdleTimeBeforeReindex { get; set; }

        /// <summary>
        /// How often vacuum must be performed.
        /// </summary>
        public TimeSpan VacuumPeriod { get; set; }

        /// <summary>
        /// How often reindex must be performed.
        /// </summary>
        public TimeSpan ReindexPeriod { get; set; }
    }
}
