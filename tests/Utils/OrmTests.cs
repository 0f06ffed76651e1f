/*
 * Tests the attribute-driven mapper over a fresh SQLite file for each test: row mapping, the typed
 * preferences store and the rejection of unmappable types. TearDown releases pooled connections
 * before deleting the file.
 */
using System;
using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using SolleNix.Utils.Orm;

namespace Sollenix.Tests.Utils
{
    [Table(TableName = "app_conflicts")]
    public class AppConflict
    {
        [PrimaryKey(ColumnName = "conflict_id")]
        public long Id { get; set; }

        [Column(ColumnName = "name")]
        public string Name { get; set; }

        [Column(ColumnName = "is_enabled")]
        public bool IsEnabled { get; set; }
    }

    /// <summary>
    /// Has no primary key column, so getting a mapper for it must fail.
    /// </summary>
    [Table(TableName = "broken")]
    public class NoKey
    {
        [Column(ColumnName = "name")]
        public string Name { get; set; }
    }

    [TestFixture]
    public class OrmTests
    {
        private string path;
        private MappingController controller;

        [SetUp]
        public void SetUp()
        {
            // A random file name keeps every test's database separate.
            path = Path.Combine(Path.GetTempPath(), "orm-" + Path.GetRandomFileName() + ".db");
            controller = new MappingController("Data Source=" + path, SQLiteFactory.Instance);
        }

        [TearDown]
        public void TearDown()
        {
            // Pooled connections can keep the database file open, so they are cleared before the
            // delete.
            SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        [Test]
        public void MapperCreatesTheTableAndKeepsObjects()
        {
            var mapper = controller.GetMapper<AppConflict>();
            mapper.Insert(new AppConflict { Name = "first", IsEnabled = true });
            mapper.Insert(new AppConflict { Name = "second" });

            var all = mapper.SelectAll();
            Assert.AreEqual(2, all.Count);
            // The ? placeholder takes the argument that follows.
            var first = mapper.SelectWhere("name=?", "first")[0];
            // Insert leaves Id at 0, and the database supplies the key.
            Assert.AreNotEqual(0, first.Id, "an unset Int64 key is given by the database");
            Assert.IsTrue(first.IsEnabled);

            first.Name = "renamed";
            mapper.Update(first);
            Assert.AreEqual("renamed", mapper.Select(first.Id).Name);

            mapper.Delete(first);
            Assert.IsNull(mapper.Select(first.Id));
            Assert.AreEqual(1, mapper.SelectAll().Count);
        }

        /// <summary>
        /// A plain class stored as a preferences value.
        /// </summary>
        public class Filter
        {
            public int Id { get; set; }

            public bool Enabled { get; set; }
        }

        [Test]
        public void PreferencesKeepTypedValuesApartByType()
        {
            var preferences = controller.GetPreferencesMapper();
            int changes = 0;
            preferences.Changed += (s, e) => changes++;

            preferences.SetValue("2", new Filter { Id = 2, Enabled = true });
            // The same key "2" holding a string is kept apart from the Filter under "2".
            preferences.SetValue("2", "text for the same key");
            // The third argument makes this set silent, so four sets raise three changes.
            preferences.SetValue("3", new Filter { Id = 3 }, true);
            preferences.SetValue("2", new Filter { Id = 2, Enabled = false });

            Assert.IsFalse(preferences.GetValue<Filter>("2").Enabled, "a second set replaces the value");
            Assert.AreEqual("text for the same key", preferences.GetValue<string>("2"));
            CollectionAssert.AreEquivalent(new[] { "2", "3" }, preferences.GetKeys<Filter>());
            Assert.AreEqual(2, preferences.GetValues<Filter>().Count);
            // The int Id is read back as a long.
            Assert.AreEqual(3L, preferences.GetProperties<Filter>("3")["Id"]);
            Assert.AreEqual(3, changes, "a silent set raises no change");

            Assert.IsTrue(preferences.Remove<Filter>("2"));
            Assert.IsFalse(preferences.Remove<Filter>("2"));
            Assert.IsFalse(preferences.ContainsKey<Filter>("2"));
            // A missing key returns the given default.
            Assert.AreEqual(7, preferences.GetValue("missing", 7));
            preferences.RemoveAll<Filter>();
            Assert.IsEmpty(preferences.GetValues<Filter>());
            // RemoveAll<Filter> leaves the string value under the same key.
            Assert.IsTrue(preferences.ContainsKey<string>("2"));
        }

        [Test]
        public void ClassWithoutKeyOrTableCannotBeMapped()
        {
            Assert.Throws<MappingException>(() => controller.GetMapper<NoKey>());
            // OrmTests carries no Table attribute, so no table mapping can be built from it.
            Assert.Throws<MappingException>(() => TableMapping.GetTableMappingFrom(typeof(OrmTests)));
        }
    }
}
