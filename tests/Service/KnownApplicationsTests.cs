/*
 * Stores a one-entry routing-problem list whose install condition names a file inside a temporary
 * folder, then asks ApplicationsListsService about that folder and others. Only the folder named
 * by the condition, asked about under the matching list type, is known and returns the entry's
 * issue URL. A second folder whose path starts with the same text, and a different list type, are
 * not known. The finally block removes the database and both folders.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Applications;
using Sollenix.Service.DataServices;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// The known-applications lists job: ApplicationsListsService over ApplicationsListsCacheService and the stored
    /// lists matches an extracted application's folder by the file-path install conditions of a list entry and
    /// answers that entry's public issue URL; a folder no condition names is not known.
    /// </summary>
    [TestFixture]
    public class KnownApplicationsTests
    {
        [Test]
        public void ExtractedAppFolderIsMatchedByItsInstallCondition()
        {
            var db = Path.Combine(Path.GetTempPath(), "known-" + Path.GetRandomFileName() + ".db");
            // Only directories are created; no app.exe is written, so the match rests on the path
            // in the pattern, not on a file on disk.
            var appDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "app-" + Path.GetRandomFileName())).FullName;
            // This folder's path starts with all of appDir's text, so it checks that matching is
            // not a plain string-prefix test.
            var otherDir = Directory.CreateDirectory(appDir + "-other").FullName;
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }
            try
            {
                var preferences = new PreferencesService(new MappingController("Data Source=" + db, SQLiteFactory.Instance)
                    .GetPreferencesMapper(new JsonSerializerExt()));
                // The list is saved under RoutingProblem, which the queries below reach through
                // KnownApplicationType.RouteProblem.
                preferences.SaveApplicationsList(new List<KnownApplication>
                {
                    new KnownApplication
                    {
                        Name = "App", PublicIssueUrl = "https://issues.example/app", ExecutableNames = new List<string> { "app.exe" },
                        InstalledConditions = new List<ApplicationInstalledCondition>
                        {
                            // Patterns name a file inside the app's folder, Windows style.
                            new ApplicationInstalledCondition { Type = ApplicationInstalledCondition.ConditionType.FilePath, Pattern = appDir + "\\app.exe" }
                        }
                    }
                }, ApplicationsListType.RoutingProblem);
                // The cache service is built after the list is saved, over the same preferences
                // store.
                var service = new ApplicationsListsService(new ApplicationsListsCacheService(preferences));

                // The query passes the folder, while the pattern names a file inside it.
                Assert.IsTrue(service.IsKnownApp(appDir, KnownApplicationType.RouteProblem));
                Assert.AreEqual("https://issues.example/app", service.GetKnownAppPublicIssueUrl(appDir, KnownApplicationType.RouteProblem));
                Assert.IsFalse(service.IsKnownApp(otherDir, KnownApplicationType.RouteProblem));
                // The same folder under FilterProblem looks in another list, which is empty here.
                Assert.IsFalse(service.IsKnownApp(appDir, KnownApplicationType.FilterProblem));
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(db);
                // Directory.Delete without recursion works because both folders stay empty.
                Directory.Delete(appDir);
                Directory.Delete(otherDir);
            }
        }
    }
}
