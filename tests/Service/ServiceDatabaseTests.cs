using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using Sollenix.Service.DataServices;
using Sollenix.Service.Models;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The service's preferences as its locator wires them: one __preferences table, values kept as JSON text
    /// (PreferencesService over GetPreferencesMapper with JsonSerializerExt) or as protobuf bytes (with ProtobufSerializer), read back
    /// after reopening. The service's own DatabaseOpenHelper sets a key, which the SQLite here refuses (README).
    /// </summary>
    [TestFixture]
    public class ServiceDatabaseTests
    {
        private string path;

        [SetUp]
        public void SetUp()
        {
            path = Path.Combine(Path.GetTempPath(), "service-" + Path.GetRandomFileName() + ".db");
            // The service's schema (031 Resources.CreateDatabaseScript): "value" has no declared type, so it keeps
            // text or bytes as stored.
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }
        }

        [TearDown]
        public void TearDown()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        private MappingController Open()
        {
            return new MappingController("Data Source=" + path, SQLiteFactory.Instance);
        }

        [Test]
        public void PreferencesAreStoredAndReadBackAfterReopening()
        {
            var preferences = new PreferencesService(Open().GetPreferencesMapper(new JsonSerializerExt()));
            preferences.SaveApplicationVersion("1.2.3");
            preferences.SaveApplicationVersion("1.2.4");
            Open().GetPreferencesMapper(new ProtobufSerializer()).SetValue("default", new WizardSettings { IsWizardNeeded = true });

            var reopened = Open();
            Assert.AreEqual("1.2.4", new PreferencesService(reopened.GetPreferencesMapper(new JsonSerializerExt())).GetApplicationVersion());
            Assert.IsTrue(reopened.GetPreferencesMapper(new ProtobufSerializer()).GetValue<WizardSettings>("default").IsWizardNeeded);
            Assert.IsNull(reopened.GetPreferencesMapper(new JsonSerializerExt()).GetValue<string>("missing"));
        }
    }
}
