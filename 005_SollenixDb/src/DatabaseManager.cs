/*
 * Opens a SQLite database file at a fixed path and brings it to the latest schema version for a
 * given DatabaseType, so callers can then connect through ConnectionString and DbProviderFactory.
 * The constructor and VerifyDatabase both branch on whether the file exists: a missing file is
 * created from the creation script, and an existing one has its stored schema_version compared
 * with DbSchemaInformation. A matching version is left alone, and a known older version gets its
 * update script run. Any other outcome deletes the file and builds an empty database, so its data
 * is lost.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using Sollenix.Commons.Lang;

namespace Sollenix.Db
{
    public class DatabaseManager
    {
        private readonly string m_DatabaseLocation;
        private readonly DbProviderFactory m_DbProviderFactory;
        private readonly string m_EncryptionKey;

        /// <summary>
        /// Does file I/O and may delete and rebuild the database before construction finishes;
        /// exceptions from CreateDatabase propagate out of the constructor.
        /// </summary>
        public DatabaseManager(string databaseLocation, string encryptionKey, DatabaseType type)
        {
            m_DatabaseLocation = databaseLocation;
            m_DbProviderFactory = new SQLiteFactory();
            m_EncryptionKey = encryptionKey;

            if (File.Exists(databaseLocation))
            {
                CheckDatabaseForUpdate(type);
            }
            else
            {
                CreateDatabase(type);
            }
        }

        public DbProviderFactory DbProviderFactory
        {
            get
            {
                return m_DbProviderFactory;
            }
        }

        /// <summary>
        /// Builds the same string that CheckDatabaseForUpdate uses, so callers open the file with
        /// the same encryption key it was created with.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return String.Format("Data Source={0};Password={1}", m_DatabaseLocation, m_EncryptionKey);
            }
        }

        /// <summary>
        /// Checks database availability
        /// Creates new database or recreates old if database not exists or is corrupted
        /// </summary>
        public void VerifyDatabase(DatabaseType type)
        {
            //Check database
            if (File.Exists(m_DatabaseLocation))
            {
                // Any exception from the check, including one thrown by the CreateDatabase call
                // inside it, leads to one more delete-and-create; a failure there propagates to
                // the caller.
                try
                {
                    CheckDatabaseForUpdate(type);
                }
                catch (Exception)
                {
                    RecreateDatabase(type);
                }
            }
            else
            {
                CreateDatabase(type);
            }
        }
        
        /// <summary>
        /// Recreates database from scratch
        /// </summary>
        public void RecreateDatabase(DatabaseType type)
        {
            if (File.Exists(m_DatabaseLocation))
            {
                File.Delete(m_DatabaseLocation);
            }

            CreateDatabase(type);
        }

        private void CheckDatabaseForUpdate(DatabaseType type)
        {
            // Declared outside the try so the warning can still report the version read before a
            // failure.
            string oldVersion = null;
            try
            {
                string connectionString = string.Format("Data Source={0};Password={1}", m_DatabaseLocation, m_EncryptionKey);
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    connection.Open();
                    oldVersion = GetCurrentVersion(connection);
                    if (oldVersion == DbSchemaInformation.GetLastVersion(type))
                    {
                        return;
                    }

                    // A null version means the version table could not be read, so updating is
                    // skipped and the database is rebuilt.
                    if (oldVersion != null)
                    {
                        // Example: stored "0.109" has no direct "0.109=>0.111" entry, so the two
                        // steps 0.109=>0.110 and 0.110=>0.111 are joined into one script.
                        string updateScript = DbSchemaInformation.GetUpdateScript(type, oldVersion, DbSchemaInformation.GetLastVersion(type));
                        if (updateScript != null)
                        {
                            //Вариант обновления
                            using (SQLiteCommand cmd = connection.CreateCommand())
                            {
                                cmd.CommandText = updateScript;
                                // The whole script, possibly several joined steps, runs as a
                                // single command; returning skips the rebuild below.
                                cmd.ExecuteNonQuery();
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions are logged; a missing version or update script falls through to
                // the rebuild silently.
                Logger.Warn("Update from {0} to {1} is unsuccessful with exception: {2}, recreating db", oldVersion, DbSchemaInformation.GetLastVersion(type), ex);
            }

            // Reached on an unreadable version, a missing update script or any exception, and it
            // wipes existing data.
            CreateDatabase(type);
        }

        /// <summary>
        /// Gets current version of a database from version table of a given open connection
        /// </summary>
        private string GetCurrentVersion(SQLiteConnection connection)
        {
            using (SQLiteCommand cmd = connection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = "SELECT schema_version FROM version";
                    // A non-text value yields null here, which the caller treats like a missing
                    // version.
                    var result = cmd.ExecuteScalar() as string;
                    return result;
                }
                catch
                {
                    // A missing table or any other query failure becomes null instead of an
                    // exception.
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Creates database
        /// </summary>
        private void CreateDatabase(DatabaseType type)
        {
            //Remove previous database if such a one exists
            if (File.Exists(m_DatabaseLocation))
            {
                File.Delete(m_DatabaseLocation);
            }

            //Create new empty database
            string connectionString = string.Format("Data Source={0}", m_DatabaseLocation);
            // Opened without a password because the file was just removed and is created fresh
            // here.
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                // Sets the encryption key on the empty database before any tables are written.
                connection.ChangePassword(m_EncryptionKey);

                //Create tables
                string createScript = DbSchemaInformation.GetCreateScript(type);
                using (SQLiteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = createScript;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
