/*
 * Immutable snapshot of the database schema version and the times of the last vacuum and reindex,
 * set once through the internal constructor.
 */
using System;

namespace Sollenix.Safebrowsing
{
    // ReSharper disable InconsistentNaming
    internal class DatabaseStatus
    // ReSharper restore InconsistentNaming
    {
        internal DatabaseStatus(string schemaVersion, DateTime lastVacuumTime, DateTime lastReindexTime)
        {
            this.SchemaVersion = schemaVersion;
            this.LastVacuumTime = lastVacuumTime;
            this.LastReindexTime = lastReindexTime;
        }

        public string SchemaVersion { get; private set; }
        public DateTime LastVacuumTime { get; private set; }
        public DateTime LastReindexTime { get; private set; }

        /// <summary>
        /// Formats all three values on one line for logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SchemaVersion: {0} LastVacuumTime: {1} LastReindexTime: {2}", SchemaVersion, LastVacuumTime, LastReindexTime);
        }
    }
}
