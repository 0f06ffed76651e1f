using System;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// Backoff policy object
    /// </summary>
    public class BackoffPolicy
    {
        /// <summary>
        /// Defaults: two consecutive errors enter backoff mode, and the counter resets after 300
        /// seconds without errors.
        /// </summary>
        public BackoffPolicy()
        {
            ErrorsCountToEnterBackoffMode = 2;
            ErrorsTimeout = 300;
            BackoffTimeout = TimeSpan.FromHours(8);
            ErrorIntervals = new[]
                             {
                                 TimeSpan.FromMinutes(30),
                                 TimeSpan.FromHours(1),
                                 TimeSpan.FromHours(2)
                             };
        }

        /// <summary>
        /// How many consequent errors needed to enter into backoff mode.
        /// </summary>
        public int ErrorsCountToEnterBackoffMode { get; set; }

        /// <summary>
        /// Seconds. Used to reset consequent errors counter if no error occurs within specified amount of seconds
        /// (exit from backoff).
        /// </summary>
        public int ErrorsTimeout { get; set; }

        /// <summary>
        /// Used to calculate next update time in backoff mode.
        /// </summary>
        public TimeSpan BackoffTimeout { get; set; }
        /// <summary>
        /// Fixed retry delays used while errors are accumulating, ordered from shortest to longest
        /// (30 min, 1 h, 2 h).
        /// </summary>
        public TimeSpan[] ErrorIntervals { get; set; }
    }
}
