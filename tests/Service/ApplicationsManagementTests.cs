/*
 * Builds a throwaway SQLite file with the __preferences table and stores two applications through
 * PreferencesService, one of them already marked UserRemoved. It then wraps the store in
 * ApplicationsManagementService, lists the applications, removes one, and checks both the
 * service's list and the record read straight from the store. The finally block releases the
 * pooled connections before deleting the file.
 */
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Service.Applications;
using Sollenix.Service.Communication;
using Sollenix.Service.DataServices;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;
using TinyMessenger;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The applications list job: ApplicationsManagementService over the stored preferences lists the apps the
    /// user has not removed; removing one by its uid turns its routing off, stores it and drops it from the list.
    /// </summary>
    [TestFixture]
    public class ApplicationsManagementTests
    {
        [Test]
        public void RemovedApplicationLeavesTheList()
        {
            // A random file name keeps separate runs from sharing one database.
            var path = Path.Combine(Path.GetTempPath(), "apps-" + Path.GetRandomFileName() + ".db");
            // The using block closes the connection that creates the schema before
            // PreferencesService opens its own.
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }
            try
            {
                var preferences = new PreferencesService(new MappingController("Data Source=" + path, SQLiteFactory.Instance)
                    .GetPreferencesMapper(new JsonSerializerExt()));
                preferences.SaveApplication(new Application { Uid = "a", Name = "A", Path = @"C:\a.exe",
                    FilteringStatus = new ApplicationFilteringStatus { RouteTraffic = true } });
                // Application b is stored with UserRemoved set, so the list holds only a from the
                // start.
                preferences.SaveApplication(new Application { Uid = "b", Name = "B", Path = @"C:\b.exe", UserRemoved = true,
                    FilteringStatus = new ApplicationFilteringStatus() });
                // Two constructor arguments are null; the listing and removal below run without
                // them.
                var service = new ApplicationsManagementService(preferences, null, null, new CommunicationService(new TinyMessengerHub()));

                CollectionAssert.AreEqual(new[] { "a" }, service.GetApplications().Select(app => app.Uid));

                // The argument is "A", which matches application a's Name, while its Uid is "a".
                service.RemoveApplication("A");

                Assert.IsEmpty(service.GetApplications());
                // Reading back through preferences checks the persisted record, not only the
                // service's own list.
                var stored = preferences.GetApplications().Single(app => app.Uid == "a");
                Assert.IsTrue(stored.UserRemoved);
                Assert.IsFalse(stored.FilteringStatus.RouteTraffic);
            }
            finally
            {
                // Pooled connections keep the database file open, and File.Delete fails while they
                // stay open.
                SQLiteConnection.ClearAllPools();
                File.Delete(path);
            }
        }
    }
}
