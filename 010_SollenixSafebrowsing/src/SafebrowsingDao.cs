/*
 * Stores and queries Safebrowsing list data in a local SQLite file. Every public call opens its
 * own connection. One ReaderWriterLock keeps the file consistent: bulk writes, chunk-number reads,
 * reset and maintenance take the writer side, while hash lookups and single hash saves take the
 * reader side with a short timeout. The constructor prepares the schema by upgrading an existing
 * file or recreating it. Data methods record a last-activity time, and an optional timer reads it
 * to run REINDEX and VACUUM only after the database has been idle long enough. Dispose waits for
 * any running maintenance callback before returning.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Threading;
using Sollenix.Commons.Utils;
using Sollenix.Safebrowsing.Properties;

namespace Sollenix.Safebrowsing
{
    /// <summary>
    /// Database access for Safebrowsing
    /// </summary>
    public class SafebrowsingDao : IDisposable
    {
        /// <summary>
        /// SQLite connection string built once from the file path; each public method opens a fresh
        /// connection with it.
        /// </summary>
        private readonly string m_ConnectionString;
        /// <summary>
        /// Path of the database file; CreateDatabase deletes this exact file before rebuilding it.
        /// </summary>
        private readonly string m_DatabaseLocation;

        /// <summary>
        /// Database maintenance policy
        /// </summary>
        private readonly DbMaintenancePolicy m_DbMaintenancePolicy;
        /// <summary>
        /// Stays null when no maintenance policy is given, and Dispose checks for that.
        /// </summary>
        private readonly Timer m_DbMaintenanceTimer;
        /// <summary>
        /// Written by the data methods and read by the timer callback on another thread, so it is
        /// only accessed through the LastActivityTime property under m_SyncRoot.
        /// </summary>
        private DateTime m_LastActivityTime = DateTime.Now;
        /// <summary>
        /// Guards only m_LastActivityTime and is separate from m_Lock, so recording activity never
        /// waits on a database lock.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        // Using lock instead of transactional flag due to perfomance reasons
        private readonly ReaderWriterLock m_Lock = new ReaderWriterLock();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="databaseLocation">Localtion of the local database</param>
        /// <param name="dbMaintenancePolicy">Database maintenance policy (null if we don't want to perform database maintenance)</param>
        public SafebrowsingDao(string databaseLocation, DbMaintenancePolicy dbMaintenancePolicy)
        {
            // Schema setup runs before the timer exists, so maintenance cannot touch a half-built
            // file.
            Logger.Info("Initializing SafeBrowsingDao. Database location is: {0}", databaseLocation);

            m_DbMaintenancePolicy = dbMaintenancePolicy;

            m_DatabaseLocation = databaseLocation;
            // For example, a location of "C:\data\sb.db" gives "Data Source=C:\data\sb.db".
            m_ConnectionString = string.Format("Data Source={0}", databaseLocation);

            // Both timeouts are in milliseconds; a writer may wait up to 60 seconds, while a
            // reader gives up after 25 ms and the read or save is skipped.
            WriteTimeout = 60000;
            // The short read timeout means lookups never block for long behind SaveApiResponse or
            // maintenance; FindUrlHashes then returns null and SaveHash drops its hash.
            ReadTimeout = 25;

            // Check, if database file exists or not
            if (File.Exists(databaseLocation))
            {
                // Any failure while reading the status or applying an upgrade makes
                // CheckDatabaseForUpdate recreate the file, so existing data can be lost.
                CheckDatabaseForUpdate();
            }
            else
            {
                // No lock is taken here because nothing else can use the object before the
                // constructor returns.
                CreateDatabase();
            }

            // The timer's first call and its repeat interval are both DbMaintenanceTimerPeriod, so
            // the first check comes one full period after construction.
            if (dbMaintenancePolicy != null)
            {
                // Database maintenance timer callback
                m_DbMaintenanceTimer = new Timer(OnMaintenanceTimerCallback, null,
                    dbMaintenancePolicy.DbMaintenanceTimerPeriod, dbMaintenancePolicy.DbMaintenanceTimerPeriod);
            }

            Logger.Info("SafebrowsingDao has been initialized successfully.");
        }

        /// <summary>
        /// Constructor (no policy for database maintenance routine will be used)
        /// </summary>
        /// <param name="databaseLocation">Localtion of the local database</param>
        public SafebrowsingDao(string databaseLocation)
            : this(databaseLocation, null)
        {
        }

        /// <summary>
        /// Write lock timeout
        /// </summary>
        public int WriteTimeout { get; set; }

        /// <summary>
        /// Read lock timeout
        /// </summary>
        public int ReadTimeout { get; set; }

        /// <summary>
        /// Saves response from the server
        /// </summary>
        /// <param name="dataListResponse">Data response</param>
        /// <param name="redirectResponses">Redirects responses</param>
        public void SaveApiResponse(DataListResponse dataListResponse, IEnumerable<RedirectResponse> redirectResponses)
        {
            // Applies one server response in a single transaction under the writer lock: deletions
            // first, then new add and sub chunks from every redirect, then the list's update time.
            // If any step throws, the transaction is disposed without Commit, so the file keeps
            // its previous contents.
            Logger.Info("Saving api response for list {0}", dataListResponse.List.Name);

            // Taken before the try, so a timeout throws straight to the caller and no release is
            // attempted.
            m_Lock.AcquireWriterLock(WriteTimeout);
            try
            {
                // Every statement below goes through the one transaction, so readers never see a
                // response that is only partly applied.
                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();
                    using (var transaction = connection.BeginTransaction())
                    {
                        // 1. Delete chunks
                        foreach (var addChunkNumber in dataListResponse.AddChunksToDelete)
                        {
                            // Deletions run before the inserts, so a chunk number that is both
                            // deleted and re-sent in the same response ends up holding only the
                            // new data.
                            DeleteAddChunk(dataListResponse.List, addChunkNumber, transaction);
                        }
                        foreach (var subChunkNumber in dataListResponse.SubChunksToDelete)
                        {
                            DeleteSubChunk(dataListResponse.List, subChunkNumber, transaction);
                        }

                        // 2. Save new chunks
                        foreach (var redirect in redirectResponses)
                        {
                            // Chunks are saved in the order the redirects are enumerated, add
                            // chunks before sub chunks within each redirect.
                            foreach (var addChunk in redirect.AddChunks)
                            {
                                SaveAddChunk(dataListResponse.List, addChunk, transaction);
                            }
                            foreach (var subChunk in redirect.SubChunks)
                            {
                                SaveSubChunk(dataListResponse.List, subChunk, transaction);
                            }
                        }

                        // 3. Save list metadata
                        ExecuteNonQuery(
                            Resources.Sql_InsertList,
                            transaction,
                            "list_id", dataListResponse.List.ListId,
                            "list_name", dataListResponse.List.Name,
                            "time_updated", new DateTime(2000, 1, 1));
                        // Sql_InsertList, run just above with the fixed placeholder time,
                        // registers the list, and this statement then records the current time as
                        // the last update. GetTimeUpdated returns that same placeholder for a list
                        // with no stored time.
                        ExecuteNonQuery(
                            Resources.Sql_SaveList,
                            transaction,
                            "list_id", dataListResponse.List.ListId,
                            "time_updated", DateTime.Now);

                        // Only this commit makes the deletes, inserts and new update time visible
                        // together.
                        transaction.Commit();
                    }
                }
            }
            finally
            {
                // Released in finally so an exception in any SQL step cannot leave the writer lock
                // held and block every later reader for its timeout.
                m_Lock.ReleaseWriterLock();
            }

            Logger.Info("Api response for list {0} has been saved successfully", dataListResponse.List.Name);
        }

        /// <summary>
        /// Gets add chunks numbers for this list
        /// </summary>
        /// <param name="list">List object</param>
        /// <returns>List of add chunks numbers</returns>
        public List<int> GetAddChunksNumbers(SafebrowsingList list)
        {
            // Takes the writer lock even though it only reads, so it runs alone and waits up to
            // WriteTimeout, throwing ApplicationException if the lock is not granted.
            m_Lock.AcquireWriterLock(WriteTimeout);
            try
            {
                var result = new List<int>();

                // Column 0 of each row is read as an int, so the list holds one add chunk number
                // per returned row in query order, or is empty for a list with no add chunks.
                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = Resources.Sql_SelectAddChunksNumbers;
                        cmd.Parameters.Add(new SQLiteParameter("list_id", list.ListId));

                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                result.Add(dr.GetInt32(0));
                            }
                        }
                    }
                }

                // Counts as database activity and postpones reindex and vacuum.
                LastActivityTime = DateTime.Now;

                return result;
            }
            finally
            {
                m_Lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Gets sub chunks numbers for this list
        /// </summary>
        /// <param name="list">List object</param>
        /// <returns>List of sub chunks numbers</returns>
        public List<int> GetSubChunksNumbers(SafebrowsingList list)
        {
            // Same locking and result shape as GetAddChunksNumbers, but against the sub chunk
            // query.
            m_Lock.AcquireWriterLock(WriteTimeout);
            try
            {
                var result = new List<int>();

                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = Resources.Sql_SelectSubChunksNumbers;
                        cmd.Parameters.Add(new SQLiteParameter("list_id", list.ListId));

                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                result.Add(dr.GetInt32(0));
                            }
                        }
                    }
                }

                LastActivityTime = DateTime.Now;

                return result;
            }
            finally
            {
                m_Lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Finds hash entries in the database
        /// </summary>
        /// <param name="hostKey">Host key</param>
        /// <param name="lists">Lists to search</param>
        /// <returns></returns>
        public List<UrlHashEntry> FindUrlHashes(int hostKey, List<SafebrowsingList> lists)
        {
            // Looks up entries for a host key across all lists in one query and keeps only rows
            // whose list is among the requested ones. It returns null rather than an empty list
            // when the reader lock is busy, so callers must handle null separately from "no
            // matches".
            Logger.Verbose("SafebrowsingDao.FindUrlHashes({0}, {1} lists)", hostKey, lists.Count);

            try
            {
                // AcquireReaderLock throws ApplicationException after ReadTimeout (25 ms by
                // default), and the catch below turns that into a null result.
                m_Lock.AcquireReaderLock(ReadTimeout);
            }
            catch
            {
                Logger.Verbose("Cannot acquire reader lock, returning empty response");
                return null;
            }

            try
            {
                var result = new List<UrlHashEntry>();

                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        // The query is filtered only by host key; list filtering happens in memory
                        // below.
                        cmd.CommandText = Resources.Sql_SelectUrlHashEntriesWithListId;
                        cmd.Parameters.Add(new SQLiteParameter("host_key", hostKey));

                        cmd.Prepare();

                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Columns are add chunk id, prefix, full hash and list id; prefix
                                // and full hash may be NULL and are mapped to null strings.
                                var addChunkId = dr.GetInt32(0);
                                var prefix = dr.IsDBNull(1) ? null : dr.GetString(1);
                                var fullHash = dr.IsDBNull(2) ? null : dr.GetString(2);
                                var listId = dr.GetInt32(3);
                                // Rows whose list id is not registered in SafebrowsingList give
                                // null here and are skipped.
                                var list = SafebrowsingList.GetListById(listId);
                                // check if necessary lists are requested
                                if (list != null && lists.Contains(list))
                                {
                                    // Contains uses reference equality because SafebrowsingList
                                    // does not override Equals; this works because each list id
                                    // has a single registered instance. For example, with lists
                                    // holding only the phishing list, a row with list id 101 is
                                    // dropped and one with 102 is kept.
                                    result.Add(new UrlHashEntry(addChunkId, hostKey, prefix, fullHash, list));
                                }
                            }
                        }
                    }
                    // Recorded after the reader is closed but before the connection is disposed.
                    LastActivityTime = DateTime.Now;
                }
                Logger.Verbose("Found {0} entries for the host key {1}", result.Count, hostKey);
                return result;
            }
            finally
            {
                // Released only on the path where the lock was acquired; the early null return
                // above never reaches this finally.
                m_Lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Finds hash entries in the database for the specified list
        /// </summary>
        /// <param name="hostKey">Host key</param>
        /// <param name="list">Lists to search</param>
        /// <returns></returns>
        public List<UrlHashEntry> FindUrlHashes(int hostKey, SafebrowsingList list)
        {
            // Single-list variant: the list id goes into the SQL, so every returned row belongs to
            // list and no in-memory filtering is needed. It returns null on a lock timeout, as the
            // multi-list overload does.
            Logger.Verbose("SafebrowsingDao.FindUrlHashes({0},{1})", list.Name, hostKey);

            try
            {
                m_Lock.AcquireReaderLock(ReadTimeout);
            }
            catch
            {
                Logger.Verbose("Cannot acquire reader lock, returning empty response");
                return null;
            }

            try
            {
                var result = new List<UrlHashEntry>();

                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = Resources.Sql_SelectUrlHashEntries;
                        cmd.Parameters.Add(new SQLiteParameter("list_id", list.ListId));
                        cmd.Parameters.Add(new SQLiteParameter("host_key", hostKey));

                        cmd.Prepare();

                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var addChunkId = dr.GetInt32(0);
                                var prefix = dr.IsDBNull(1) ? null : dr.GetString(1);
                                var fullHash = dr.IsDBNull(2) ? null : dr.GetString(2);
                                // The list passed in is attached to each entry as given, instead
                                // of being resolved from the row.
                                result.Add(new UrlHashEntry(addChunkId, hostKey, prefix, fullHash, list));
                            }
                        }
                    }
                    LastActivityTime = DateTime.Now;
                }
                Logger.Verbose("Found {0} entries in list {1} for host key {2}", result.Count, list.Name, hostKey);
                return result;
            }
            finally
            {
                m_Lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Saves full hash in the local database
        /// </summary>
        /// <param name="list">List</param>
        /// <param name="chunkNumber">Chunk number</param>
        /// <param name="hostKey">Host key</param>
        /// <param name="prefix">prefix</param>
        /// <param name="fullHash">Full url hash</param>
        public void SaveHash(SafebrowsingList list, int chunkNumber, int hostKey, string prefix, string fullHash)
        {
            // Stores one full hash under the reader lock, so it can run at the same time as
            // lookups and other saves but not with a writer. If the lock is not granted within
            // ReadTimeout, the hash is not stored, and only a verbose log line records it.
            Logger.Verbose("SafebrowsingDao.SaveHash({0},{1},{2},{3})", list.Name, hostKey, prefix, fullHash);

            try
            {
                m_Lock.AcquireReaderLock(ReadTimeout);
            }
            catch
            {
                Logger.Verbose("Cannot acquire reader lock, do not saving this full hash");
                return;
            }

            try
            {
                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    // A null prefix selects the statement that has no prefix parameter; otherwise
                    // the prefix is bound as well. Both run in their own transaction through the
                    // connection overload of ExecuteNonQuery.
                    if (prefix == null)
                    {
                        ExecuteNonQuery(
                            Resources.Sql_SaveHashPrefixNull,
                            connection,
                            "hash", fullHash,
                            "list_id", list.ListId,
                            "chunk_number", chunkNumber,
                            "host_key", hostKey);
                    }
                    else
                    {
                        ExecuteNonQuery(
                            Resources.Sql_SaveHash,
                            connection,
                            "hash", fullHash,
                            "list_id", list.ListId,
                            "chunk_number", chunkNumber,
                            "host_key", hostKey,
                            "prefix", prefix);
                    }
                }
            }
            finally
            {
                m_Lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Returns time when list was last updated
        /// </summary>
        /// <param name="list">List</param>
        /// <returns>Time when list was last updated</returns>
        public DateTime GetTimeUpdated(SafebrowsingList list)
        {
            // Takes no lock of either kind. A list with no stored time is inserted with the fixed
            // placeholder time, and that placeholder is returned.
            using (var connection = new SQLiteConnection(m_ConnectionString))
            {
                connection.Open();

                object val = ExecuteScalar(
                    Resources.Sql_SelectListTimeUpdated,
                    connection,
                    "list_id", list.ListId);

                // Only a DBNull result takes this branch; any other value is unboxed directly as
                // DateTime.
                if (val == DBNull.Value)
                {
                    // Update last update time
                    ExecuteNonQuery(
                        Resources.Sql_InsertList,
                        connection,
                        "list_id", list.ListId,
                        "list_name", list.Name,
                        "time_updated", new DateTime(2000, 1, 1));

                    // Returns the same placeholder that was just stored, so later calls read it
                    // back from the row.
                    return new DateTime(2000, 1, 1);
                }
                else
                {
                    return (DateTime)val;
                }
            }
        }

        /// <summary>
        /// Database maintenance timer callback
        /// </summary>
        /// <param name="state">Timer state</param>
        private void OnMaintenanceTimerCallback(object state)
        {
            // Runs on a timer thread. Reindex and vacuum each need two conditions: the database
            // has been idle longer than the policy's idle limit, and the last run of that
            // operation is older than its period. Exceptions are logged rather than rethrown so a
            // failure cannot escape the timer thread.
            if (m_DbMaintenancePolicy == null)
            {
                return;
            }

            try
            {
                // Status is read once, so both checks compare against the times as they were
                // before either operation ran.
                var status = Status;

                // For example, with IdleTimeBeforeReindex of 10 minutes and ReindexPeriod of 1
                // day, a database idle for 15 minutes and last reindexed 2 days ago is reindexed,
                // while one last used 5 minutes ago is not.
                if (DateTime.Now.Subtract(LastActivityTime) > m_DbMaintenancePolicy.IdleTimeBeforeReindex)
                {
                    if (DateTime.Now.Subtract(status.LastReindexTime) > m_DbMaintenancePolicy.ReindexPeriod)
                    {
                        Reindex();
                    }
                }

                // Checked after the reindex; neither Reindex nor Vacuum updates LastActivityTime,
                // so a reindex does not count as activity that would postpone the vacuum.
                if (DateTime.Now.Subtract(LastActivityTime) > m_DbMaintenancePolicy.IdleTimeBeforeVacuum)
                {
                    if (DateTime.Now.Subtract(status.LastVacuumTime) > m_DbMaintenancePolicy.VacuumPeriod)
                    {
                        Vacuum();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Error in database maintenance thread: {0}", ex);
            }
        }

        /// <summary>
        /// Thread-safe access to m_LastActivityTime, because DateTime reads and writes are not
        /// guaranteed atomic across the data-method threads and the timer thread.
        /// </summary>
        private DateTime LastActivityTime
        {
            get 
            {
                lock (m_SyncRoot)
                {
                    return m_LastActivityTime;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    m_LastActivityTime = value;
                }
            }
        }

        /// <summary>
        /// Returns database status
        /// </summary>
        private DatabaseStatus Status
        {
            // Reads the first row of the status table without any lock: column 0 is the schema
            // version, column 1 the last reindex time and column 2 the last vacuum time. Note that
            // the DatabaseStatus constructor takes the vacuum time before the reindex time.
            get {
                using(var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();
                    using(var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = Resources.Sql_SelectStatus;
                        using(var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                string schemaVersion = dr.GetString(0);
                                DateTime lastReindexTime = dr.GetDateTime(1);
                                DateTime lastVacuumTime = dr.GetDateTime(2);

                                return new DatabaseStatus(schemaVersion, lastVacuumTime, lastReindexTime);
                            }
                            else
                            {
                                // An empty status table is an error; during construction this
                                // drives CheckDatabaseForUpdate into recreating the database.
                                throw new ApplicationException("Database status table is empty");}
                            }
                        }
                    }
                }
            }
            
        /// <summary>
        /// Recreates database
        /// </summary>
        public void Reset()
        {
            // Deletes and rebuilds the database file while holding the writer lock, so no lookup
            // or save touches the file while it is replaced. All stored chunks and hashes are
            // lost.
            Logger.Info("SafebrowsingDao.Reset");

            m_Lock.AcquireWriterLock(WriteTimeout);
            try
            {
                // Create database
                CreateDatabase();
            }
            finally
            {
                m_Lock.ReleaseWriterLock();
            }

            Logger.Info("Database has been reset successfully");
        }

        /// <summary>
        /// Performs vacuuming for the database
        /// </summary>
        private void Vacuum()
        {
            // Holds the writer lock so the vacuum has the file to itself, then records the vacuum
            // time that the maintenance callback compares with VacuumPeriod.
            Logger.Info("SafebrowsingDao.Vacuum");

            m_Lock.AcquireWriterLock(WriteTimeout);
            try
            {
                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    // VACUUM runs as a plain command outside any transaction because SQLite does
                    // not allow it inside one; the helper overloads that open a transaction are
                    // not used here.
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "VACUUM";
                        cmd.ExecuteNonQuery();
                    }

                    // Updated only after VACUUM succeeds, so a failed vacuum is retried on a later
                    // timer tick.
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = Resources.Sql_UpdateStatusLastVacuumTime;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                m_Lock.ReleaseWriterLock();
            }

            Logger.Info("Database has been vacuumed successfully");
        }

        /// <summary>
        /// Performs reindexing for the database
        /// </summary>
        private void Reindex()
        {
            // Same shape as Vacuum: REINDEX rebuilds the indexes under the writer lock, then the
            // status row records the time for the maintenance callback.
            Logger.Info("SafebrowsingDao.Reindex");

            m_Lock.AcquireWriterLock(WriteTimeout);
            try
            {
                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "REINDEX";
                        cmd.ExecuteNonQuery();
                    }

                    using (var cmd = connection.CreateCommand())
                    {
                        // Skipped if REINDEX throws, so the old reindex time stays and the attempt
                        // is repeated later.
                        cmd.CommandText = Resources.Sql_UpdateStatusLastReindexTime;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                m_Lock.ReleaseWriterLock();
            }

            Logger.Info("Database was reindexed successfully");
        }

        /// <summary>
        /// Checks if the database needs upgrade. If the database can't be upgraded we'll just create a new one.
        /// </summary>
        private void CheckDatabaseForUpdate()
        {
            // Called only from the constructor when the file exists. It reads the stored schema
            // version and asks SafebrowsingUpdate for a script that moves it to "3.1". No script
            // means nothing is applied. Any exception, including an empty status table or a failed
            // script, falls through to CreateDatabase, which discards the file.
            try
            {
                Logger.Info("Checking safebrowsing database version");

                using (var connection = new SQLiteConnection(m_ConnectionString))
                {
                    connection.Open();

                    // Status opens its own connection; the connection opened above is used only to
                    // run the upgrade script.
                    DatabaseStatus status = Status;
                    Logger.Info("Database status is: {0}", status);
                    Logger.Info("Database schema version is {0}. Current schema version is {1}", status.SchemaVersion, "3.1");

                    string script = SafebrowsingUpdate.GetUpdateScript(status.SchemaVersion, "3.1");
                    if (script == null) return;

                    // Apply update script
                    using (var cmd = connection.CreateCommand())
                    {
                        // The whole update script is sent as one command text.
                        cmd.CommandText = script;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                // If something happened, let's just replace the database with a clean one
                CreateDatabase();
            }
        }

        /// <summary>
        /// Creates database instance
        /// </summary>
        private void CreateDatabase()
        {
            // Deletes any existing file first so the schema script always starts from an empty
            // database; opening the connection then creates the new file.
            Logger.Info("Safebrowsing.CreateDatabase");

            // First, delete the old database file if exists
            if (File.Exists(m_DatabaseLocation))
            {
                Logger.Info("Database file {0} exists. Deleting it.", m_DatabaseLocation);
                File.Delete(m_DatabaseLocation);
            }

            // Then, create the new one with the specified structure
            using (var connection = new SQLiteConnection(m_ConnectionString))
            {
                connection.Open();

                using (var cmd = connection.CreateCommand())
                {
                    // The whole creation script from Resources runs as one command text.
                    cmd.CommandText = Resources.createdb;
                    cmd.ExecuteNonQuery();

                    // A new database counts as fresh activity, so maintenance does not start until
                    // the idle limits pass again.
                    LastActivityTime = DateTime.Now;
                }
            }

            Logger.Info("Database {0} has been created", m_DatabaseLocation);
        }

        /// <summary>
        /// Turns a flat name/value array into a dictionary. For example, ("list_id", 101,
        /// "chunk_number", 7) becomes {list_id: 101, chunk_number: 7}. Even indexes must be
        /// strings; an odd-length array throws IndexOutOfRangeException on the last name, and a
        /// repeated name throws in Dictionary.Add.
        /// </summary>
        private static Dictionary<string, object> GetParameters(params object[] parameters)
        {
            var result = new Dictionary<string, object>();
            for (var i = 0; i < parameters.Length; i += 2)
            {
                var parameterName = (string) parameters[i];
                var parameterValue = parameters[i + 1];
                result.Add(parameterName, parameterValue);
            }
            return result;
        }

        /// <summary>
        /// Runs one statement on the transaction's connection with the paired parameters. Null
        /// values are bound as DBNull.Value so SQLite stores NULL. The caller owns and commits the
        /// transaction. Activity is recorded only when the statement succeeds.
        /// </summary>
        private void ExecuteNonQuery(string commandText, SQLiteTransaction transaction, params object[] parameters)
        {
            var dbParameters = GetParameters(parameters);
            using (var cmd = transaction.Connection.CreateCommand())
            {
                cmd.CommandText = commandText;

                foreach (var parameterPair in dbParameters)
                {
                    cmd.Parameters.Add(new SQLiteParameter(parameterPair.Key, parameterPair.Value ?? DBNull.Value));
                }

                cmd.ExecuteNonQuery();
                LastActivityTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Wraps a single statement in its own transaction and commits it. If the statement throws,
        /// disposing the uncommitted transaction rolls it back.
        /// </summary>
        private void ExecuteNonQuery(string commandText, SQLiteConnection connection, params object[] parameters)
        {
            using (var transaction = connection.BeginTransaction())
            {
                ExecuteNonQuery(commandText, transaction, parameters);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Like the transaction overload of ExecuteNonQuery, but it returns the first column of the
        /// first row. The finally block records activity even when the query throws.
        /// </summary>
        private object ExecuteScalar(string commandText, SQLiteTransaction transaction, params object[] parameters)
        {
            var dbParameters = GetParameters(parameters);
            using (var cmd = transaction.Connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = commandText;
                    foreach (var parameterPair in dbParameters)
                    {
                        cmd.Parameters.Add(new SQLiteParameter(parameterPair.Key, parameterPair.Value ?? DBNull.Value));
                    }

                    return cmd.ExecuteScalar();
                }
                finally
                {
                    LastActivityTime = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Single-statement transaction around the scalar query. The result is taken before Commit
        /// and returned only after the commit succeeds.
        /// </summary>
        private object ExecuteScalar(string commandText, SQLiteConnection connection, params object[] parameters)
        {
            using (var transaction = connection.BeginTransaction())
            {
                var result = ExecuteScalar(commandText, transaction, parameters);
                transaction.Commit();
                return result;
            }
        }

        /// <summary>
        /// Removes one add chunk of the given list inside the caller's transaction; it is used by
        /// SaveApiResponse for each chunk number the server asks to delete.
        /// </summary>
        private void DeleteAddChunk(SafebrowsingList list, int chunkNumber, SQLiteTransaction transaction)
        {
            ExecuteNonQuery(
                Resources.Sql_DeleteAddChunk,
                transaction,
                "list_id", list.ListId,
                "chunk_number", chunkNumber);
        }

        /// <summary>
        /// Sub chunk counterpart of DeleteAddChunk, with the same list id and chunk number
        /// parameters.
        /// </summary>
        private void DeleteSubChunk(SafebrowsingList list, int chunkNumber, SQLiteTransaction transaction)
        {
            ExecuteNonQuery(
                Resources.Sql_DeleteSubChunk,
                transaction,
                "list_id", list.ListId,
                "chunk_number", chunkNumber);
        }

        /// <summary>
        /// Records the add chunk itself, then its host and prefix rows, all in the caller's
        /// transaction so a failure leaves neither part saved.
        /// </summary>
        private void SaveAddChunk(SafebrowsingList list, Chunk chunk, SQLiteTransaction transaction)
        {
            ExecuteNonQuery(
                Resources.Sql_SaveAddChunk, 
                transaction, 
                "list_id", list.ListId,
                "chunk_number", chunk.Number);
            SaveAddChunkData(list, chunk, transaction);
        }

        /// <summary>
        /// Each ChunkData either stores one row per prefix or, when Prefixes is null or empty, a
        /// single row with only the host key. For example, a chunk numbered 5 whose entries are
        /// host A with two prefixes and host B with none produces three rows: two prefix rows for A
        /// and one host-key row for B, all under chunk number 5.
        /// </summary>
        private void SaveAddChunkData(SafebrowsingList list, Chunk chunk, SQLiteTransaction transaction)
        {
            foreach (ChunkData chunkData in chunk.ChunkDataList)
            {
                if (chunkData.Prefixes != null && chunkData.Prefixes.Count > 0)
                {
                    foreach (string prefix in chunkData.Prefixes)
                    {
                        ExecuteNonQuery(
                            Resources.Sql_SaveAddChunkDataPrefix, 
                            transaction,
                            "list_id", list.ListId,
                            "chunk_number", chunk.Number, 
                            "host_key", chunkData.HostKey, 
                            "prefix", prefix);
                    }
                }
                else
                {
                    ExecuteNonQuery(
                        Resources.Sql_SaveAddChunkData, 
                        transaction,
                        "list_id", list.ListId,
                        "chunk_number", chunk.Number, 
                        "host_key", chunkData.HostKey);
                }
            }
        }

        /// <summary>
        /// Records the sub chunk entry and then its data rows in the caller's transaction.
        /// </summary>
        private void SaveSubChunk(SafebrowsingList list, Chunk chunk, SQLiteTransaction transaction)
        {
            ExecuteNonQuery(
                Resources.Sql_SaveSubChunk,
                transaction,
                "list_id", list.ListId,
                "chunk_number", chunk.Number);
            SaveSubChunkData(list, chunk, transaction);    
        }

        /// <summary>
        /// Each SubDataPrefixes entry is stored under its own key as chunk_number, not under
        /// chunk.Number. An entry with a null or empty prefix list gives one host-key row;
        /// otherwise one row is written per prefix. For example, {7: empty, 9: two prefixes} yields
        /// one row for 7 and two rows for 9, each with the ChunkData's host key.
        /// </summary>
        private void SaveSubChunkData(SafebrowsingList list, Chunk chunk, SQLiteTransaction transaction)
        {
            foreach (ChunkData chunkData in chunk.ChunkDataList)
            {
                foreach (KeyValuePair<int, List<string>> s in chunkData.SubDataPrefixes)
                {
                    if (s.Value == null || s.Value.Count == 0)
                    {
                        // Save full-length sub record
                        ExecuteNonQuery(
                            Resources.Sql_SaveSubChunkDataHostKey,
                            transaction,
                            "list_id", list.ListId,
                            "chunk_number", s.Key,
                            "host_key", chunkData.HostKey);
                    }
                    else
                    {
                        // Save multiple sub records
                        foreach (string prefix in s.Value)
                        {
                            ExecuteNonQuery(
                                Resources.Sql_SaveSubChunkDataPrefix,
                                transaction,
                                "list_id", list.ListId,
                                "chunk_number", s.Key,
                                "host_key", chunkData.HostKey,
                                "prefix", prefix);
                        }
                    }
                }
            }    
        }

        /// <summary>
        /// Performs the cleanup for the database backend
        /// </summary>
        public void Dispose()
        {
            // Timer.Dispose(WaitHandle) signals the event once every queued or running callback
            // has finished, so WaitOne blocks until any Reindex or Vacuum in progress completes.
            // Without a timer, nothing is waited on.
            using (var evt = new AutoResetEvent(false))
            {
                if (m_DbMaintenanceTimer != null)
                {
                    m_DbMaintenanceTimer.Dispose(evt);
                    evt.WaitOne();
                }
            }
        }
    }
}
