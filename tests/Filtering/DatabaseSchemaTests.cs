/*
 * Checks the main database schema against real SQLite files. The create script must yield the last
 * schema version, the update script chained from an old version must reach it without losing rows,
 * and DatabaseManager must do both by itself. Each test works on a fresh temporary file that is
 * deleted afterwards, and helpers run a statement or read one scalar on an open connection.
 */
using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using Sollenix.Db;

namespace Sollenix.Tests.Filtering
{
    /// <summary>
    /// Main database (005): the create script and the update chain that DatabaseManager runs.
    /// </summary>
    [TestFixture]
    public class DatabaseSchemaTests
    {
        private string m_Path;

        [SetUp]
        public void SetUp()
        {
            // A new GUID per test keeps files from different tests or runs apart.
            m_Path = Path.Combine(Path.GetTempPath(), "sollenix-main-" + System.Guid.NewGuid().ToString("N") + ".db");
        }

        [TearDown]
        public void TearDown()
        {
            // Pooled connections can keep the file open, so the pools are cleared before the
            // delete.
            SQLiteConnection.ClearAllPools();
            File.Delete(m_Path);
        }

        private static object Scalar(SQLiteConnection connection, string sql)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = sql;
                // Returns the first column of the first row; SQLite gives count(*) back as a long,
                // hence the 0L comparisons.
                return cmd.ExecuteScalar();
            }
        }

        private static void Execute(SQLiteConnection connection, string sql)
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        [Test]
        public void CreateScriptBuildsTheLastVersion()
        {
            using (var connection = new SQLiteConnection("Data Source=" + m_Path))
            {
                connection.Open();
                Execute(connection, DbSchemaInformation.GetCreateScript(DatabaseType.MainDatabase));
                // The create script records the last version in the version table itself.
                Assert.AreEqual(DbSchemaInformation.GetLastVersion(DatabaseType.MainDatabase), Scalar(connection, "SELECT schema_version FROM version"));
                // The insert fails if the created filter_rules table lacks any of these columns.
                Execute(connection, "INSERT INTO filter_rules (filter_id, rule_id, rule_text, is_enabled) VALUES (1, 1, '||ads.example^', 1)");
            }
        }

        [Test]
        public void OlderDatabaseIsMigratedByTheChainKeepingItsRows()
        {
            using (var connection = new SQLiteConnection("Data Source=" + m_Path))
            {
                connection.Open();
                // A minimal 0.95-era database with only a version row and one filter, enough for
                // the chain to start from.
                Execute(connection, "CREATE TABLE version (schema_version VARCHAR(16)); INSERT INTO version VALUES ('0.95');" +
                                    "CREATE TABLE filters (filter_id INTEGER PRIMARY KEY, name VARCHAR(255)); INSERT INTO filters VALUES (2, 'English');");
                var last = DbSchemaInformation.GetLastVersion(DatabaseType.MainDatabase);
                // Asks for every step from 0.95 up to the last version as one script.
                var script = DbSchemaInformation.GetUpdateScript(DatabaseType.MainDatabase, "0.95", last);
                Assert.IsNotNull(script);
                Execute(connection, script);
                Assert.AreEqual(last, Scalar(connection, "SELECT schema_version FROM version"));
                Assert.AreEqual("English", Scalar(connection, "SELECT name FROM filters WHERE filter_id = 2"));
                // The chain creates the userscripts table, which starts empty.
                Assert.AreEqual(0L, Scalar(connection, "SELECT count(*) FROM userscripts"));
            }
        }

        [Test]
        public void DatabaseManagerCreatesThenMigratesAnOlderFile()
        {
            // Job: the manager creates a missing database, and runs the update chain on an older one.
            // An empty key: stubs/SqliteRekey applies no key, and refuses a real one (see README).
            var manager = new DatabaseManager(m_Path, null, DatabaseType.MainDatabase);
            var last = DbSchemaInformation.GetLastVersion(DatabaseType.MainDatabase);
            using (var connection = new SQLiteConnection(manager.ConnectionString))
            {
                connection.Open();
                Assert.AreEqual(last, Scalar(connection, "SELECT schema_version FROM version"));
                // Downgrades the file by hand: it drops a table the chain creates, marks the file
                // 0.95 and adds a row that must survive.
                Execute(connection, "DROP TABLE userscripts; UPDATE version SET schema_version = '0.95';" +
                                    "INSERT INTO filters (filter_id, name) VALUES (2, 'English')");
            }
            // Clears pooled connections so the second manager works on the file as just changed.
            SQLiteConnection.ClearAllPools();
            // Constructing the manager is enough to migrate the file; the instance itself is not
            // used.
            new DatabaseManager(m_Path, null, DatabaseType.MainDatabase);
            using (var connection = new SQLiteConnection("Data Source=" + m_Path))
            {
                connection.Open();
                Assert.AreEqual(last, Scalar(connection, "SELECT schema_version FROM version"));
                Assert.AreEqual("English", Scalar(connection, "SELECT name FROM filters WHERE filter_id = 2"));
                Assert.AreEqual(0L, Scalar(connection, "SELECT count(*) FROM userscripts"));
            }
        }

        [Test]
        public void UpdateStepsAreChosenByVersion()
        {
            // A single step is taken as it is; an unknown start version has no chain.
            var step = DbSchemaInformation.GetUpdateScript(DatabaseType.MainDatabase, "0.84", "0.85");
            // A one-step request contains that step's version only, not the next one's.
            StringAssert.Contains("'0.85'", step);
            StringAssert.DoesNotContain("'0.86'", step);
            StringAssert.Contains("'0.86'", DbSchemaInformation.GetUpdateScript(DatabaseType.MainDatabase, "0.84", "0.86"));
            // With no chain starting from 0.10, the result is null rather than a partial script.
            Assert.IsNull(DbSchemaInformation.GetUpdateScript(DatabaseType.MainDatabase, "0.10", "0.111"));
        }
    }
}
