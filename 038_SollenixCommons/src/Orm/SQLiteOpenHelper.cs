/*
 * Opens an SQLite database file and keeps its schema at a requested version, with subclasses
 * supplying the creation and upgrade steps. The constructor builds the connection string and
 * creates the MappingController on it. It then either creates the file, or reads the stored
 * version and upgrades or rebuilds as needed. The version is kept in the table __db_version, which
 * is rewritten after each create or upgrade. OnCreate and OnUpgrade run from inside the base
 * constructor, before the body of a derived constructor has run.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Sollenix.Commons.Utils;
using SolleNix.Utils.Orm;

namespace Sollenix.Commons.Orm
{
    public abstract class SQLiteOpenHelper
    {
        // Run the required code to create the database's schema and load default
        // data into it.
        protected abstract void OnCreate();

        // Run the required code to update the databases schema when the database
        // is upgraded.
        protected abstract void OnUpgrade(int oldVersion, int newVersion);

        /// <summary>
        /// SET_VERSION_SQL empties the table before inserting, so the table holds a single row, and
        /// GET_VERSION_SQL reads that row.
        /// </summary>
        private const string CREATE_SQL = "CREATE TABLE [__db_version] ( [db_version] INTEGER );";
        private const string SET_VERSION_SQL = "DELETE FROM [__db_version]; INSERT INTO [__db_version] VALUES ({0})";
        private const string GET_VERSION_SQL = "SELECT [db_version] FROM [__db_version]";

        private readonly string m_DatabasePath;
        private readonly int m_DatabaseVersion;
        private readonly string m_EncryptionKey;
        private readonly string m_ConnectionString;
        private readonly MappingController m_MappingController;

        protected SQLiteOpenHelper(string databasePath, string encryptionKey, int databaseVersion)
        {
            Logger.InfoStartCreating(this);
            Logger.Info("Open database path={0} version={1}", databasePath, databaseVersion);

            m_DatabasePath = databasePath;
            m_EncryptionKey = encryptionKey;
            m_DatabaseVersion = databaseVersion;

            var sb = new StringBuilder();
            sb.Append("Data Source=");
            sb.Append(databasePath);
            // Password is added only for a non-empty key, so a null or empty key opens the file
            // with no password.
            if (!string.IsNullOrEmpty(encryptionKey))
            {
                sb.Append(";Password=");
                sb.Append(encryptionKey);
            }
            m_ConnectionString = sb.ToString();

            DbProviderFactory dbProvider = new SQLiteFactory();
            m_MappingController = new MappingController(m_ConnectionString, dbProvider);

            if (File.Exists(m_DatabasePath))
            {
                Logger.Info("Database file exists, checking if upgrade is needed.");
                // If we already have the database create, check to see if we need to do an upgrade
                CheckDatabaseForUpgrade();
            }
            else
            {
                Logger.Info("Database file does not exist. Creating database.");
                // Database doesn't exist, so create it
                CreateDatabase();
            }
            Logger.Info("Database initialization finished");
            Logger.InfoCompleteCreating(this);
        }

        public MappingController MappingController
        {
            get { return m_MappingController; }
        }
        /// <summary>
        /// Each helper opens its own connection and disposes it on return, so no connection stays
        /// open between calls.
        /// </summary>
        protected void ExecuteSql(string sql)
        {
            using (var conn = new SQLiteConnection(m_ConnectionString))
            {
                conn.Open();
                DbExecutor.ExecuteNonQuery(conn, sql);
            }
        }
        /// <summary>
        /// Sets the key on the newly opened connection before running sql; creation uses this so
        /// the new file gets the key.
        /// </summary>
        protected void ExecuteSqlAndSetPassword(string sql)
        {
            using (var conn = new SQLiteConnection(m_ConnectionString))
            {
                conn.Open();
                conn.ChangePassword(m_EncryptionKey);
                DbExecutor.ExecuteNonQuery(conn, sql);
            }
        }
        protected object ExecuteScalar(string sql)
        {
            using (var conn = new SQLiteConnection(m_ConnectionString))
            {
                conn.Open();
                return DbExecutor.ExecuteScalar(conn, sql);
            }
        }
        /// <summary>
        /// Any existing file is deleted first because this is also the path taken when the stored
        /// version is higher or cannot be read. The version table is created with the key set, then
        /// OnCreate builds the schema, and the version is written only after OnCreate returns.
        /// </summary>
        private void CreateDatabase()
        {
            if (File.Exists(m_DatabasePath))
            {
                Logger.Info("Database file already exists, deleting it");
                File.Delete(m_DatabasePath);
            }
            Logger.Info("Creating empty database");
            ExecuteSqlAndSetPassword(CREATE_SQL);
            OnCreate();
            SetCurrentVersion();
        }
        private void SetCurrentVersion()
        {
            Logger.Info("Setting database version to {0}", m_DatabaseVersion);
            var sql = string.Format(SET_VERSION_SQL, m_DatabaseVersion);
            ExecuteSql(sql);
        }
        private void CheckDatabaseForUpgrade()
        {
            try
            {
                // If there is no version table in the database then
                // the database is older than the current db version
                var versionObj = ExecuteScalar(GET_VERSION_SQL);
                // The stored value must unbox as a long, the type in which SQLite INTEGER values
                // are returned. If reading or casting fails, the catch below rebuilds the
                // database.
                var version = (long)versionObj;

                Logger.Info("Database current version is {0}", version);

                // No need to update, the database is the version it should be already
                if (version == m_DatabaseVersion)
                    return;

                // A stored version above the requested one is not stepped down: the file is
                // deleted and rebuilt through OnCreate, which drops its data.
                if (version > m_DatabaseVersion)
                {
                    Logger.Info("Our database is too old, recreating db");
                    CreateDatabase();
                    return;
                }

                Logger.Info("Database should be upgraded {0}=>{1}", version, m_DatabaseVersion);
                // OnUpgrade receives the stored and the requested version, for example 2 and 4,
                // and must cover every step between them. The new version is stored only after
                // OnUpgrade returns.
                OnUpgrade((int)version, m_DatabaseVersion);
                SetCurrentVersion();
            }
            catch (Exception timErr)
            {
                // Any failure while checking or upgrading, including one thrown by OnUpgrade, ends
                // in a full rebuild of the file.
                Logger.Warn("Exception while verifying database. We will recreate it now: {0}", timErr);
                CreateDatabase();
            }
        }
    }
}
