/*
 * Each test gets its own SQLite file holding only the preferences table, and a
 * StatisticsPreferencesService built over it. The service is given a helper whose constructor
 * never ran and whose mapping controller is set by reflection. The test saves statistic entities,
 * runs the aggregation job and reads the records back. Open must run in every test before
 * TearDown, because it sets the path that TearDown deletes.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using NUnit.Framework;
using Sollenix.Service.Statistic.Entities;
using Sollenix.Service.Statistic.Implementations;
using SolleNix.Utils.Orm;
using SolleNix.Utils.Serializers;

namespace Sollenix.Tests.Service
{
    /// <summary>
    /// Statistics recorded and queried through StatisticsPreferencesService, and the aggregation job
    /// (StatisticsService.AggregateOldStatistics) that rolls old records into daily and then long-term ones.
    /// The service's StatisticsDatabaseOpenHelper opens with the database key, which the SQLite here refuses
    /// (README), so its mapping controller is pointed at an unkeyed file with the same schema.
    /// </summary>
    [TestFixture]
    public class StatisticsTests
    {
        /// <summary>
        /// Set by Open for the current test and deleted by TearDown.
        /// </summary>
        private string path;

        [TearDown]
        public void TearDown()
        {
            // Pooled connections can keep the database file open, so they are released before the
            // delete.
            SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        private StatisticsPreferencesService Open()
        {
            // A random name per call keeps tests from sharing or reusing a database file.
            path = Path.Combine(Path.GetTempPath(), "statistics-" + Path.GetRandomFileName() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                // The key and type columns together form the primary key. The value column has no
                // declared type, so SQLite stores whatever type is written.
                new SQLiteCommand("CREATE TABLE \"__preferences\" (\"key\" TEXT NOT NULL, \"type\" TEXT NOT NULL, \"value\", " +
                    "PRIMARY KEY (\"key\", \"type\"));", conn).ExecuteNonQuery();
            }

            // Skipping the constructor leaves every field unset, so only the mapping controller
            // assigned next is usable. GetField is called on SQLiteOpenHelper because that type
            // declares the private field.
            var helper = (StatisticsDatabaseOpenHelper)FormatterServices.GetUninitializedObject(typeof(StatisticsDatabaseOpenHelper));
            typeof(Sollenix.Commons.Orm.SQLiteOpenHelper).GetField("m_MappingController", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(helper, new MappingController("Data Source=" + path, SQLiteFactory.Instance));
            return new StatisticsPreferencesService(helper, new JsonSerializerExt(), null);
        }

        private static StatisticEntity Entity(DateTime time, ulong ads, ulong total)
        {
            // Every entity has the same app and subdomain, so records differ only in their time.
            return new StatisticEntity { StatisticDateTime = time, AppUid = "app", SubdomainId = 7, AdsRequests = ads, TotalRequests = total };
        }

        [Test]
        public void StatisticsAreSummedPerKeyAndOldOnesAggregated()
        {
            var preferences = Open();
            var now = DateTime.UtcNow;
            var old = now.Date.AddDays(-20);
            // Two records share exactly the same time, and two are 20 days back at 01:00 and
            // 02:00.
            preferences.SaveStatistic(Entity(now, 1, 2));
            preferences.SaveStatistic(Entity(now, 1, 3));
            preferences.SaveStatistic(Entity(old.AddHours(1), 2, 5));
            preferences.SaveStatistic(Entity(old.AddHours(2), 3, 4));
            // Three because the two current records merge under one key, while the old ones at
            // different hours stay separate.
            Assert.AreEqual(3, preferences.GetStatisticsUpToDate(DateTime.MinValue).Count);

            // Only the preferences service is passed; the other dependencies are null, and the
            // aggregation still runs.
            new StatisticsService(preferences, null, null, null, null, null).AggregateOldStatistics();

            var all = preferences.GetStatisticsUpToDate(DateTime.MinValue).OrderBy(s => s.StatisticDateTime).ToList();
            Assert.AreEqual(2, all.Count, "the two old records become one long-term record");
            // The long-term record is dated at 1970-01-01 and holds the old sums: ads 2 + 3 = 5,
            // total 5 + 4 = 9.
            Assert.AreEqual(new DateTime(1970, 1, 1), all[0].StatisticDateTime);
            Assert.AreEqual(5UL, all[0].AdsRequests);
            Assert.AreEqual(9UL, all[0].TotalRequests);
            // The current record holds 1 + 1 = 2 ads.
            Assert.AreEqual(2UL, all[1].AdsRequests, "a second record under the same key adds its counters");
            // With a cutoff one minute before now, only the current record comes back and the 1970
            // record is left out.
            Assert.AreEqual(1, preferences.GetStatisticsUpToDate(now.AddMinutes(-1)).Count);
        }
    }
}
