using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using NUnit.Framework;
using Sollenix.Commons.Orm;

namespace Sollenix.Tests.Commons
{
    /// <summary>
    /// A database helper as the service writes one: its tables come from OnCreate and OnUpgrade.
    /// </summary>
    public class NotesOpenHelper : SQLiteOpenHelper
    {
        public static readonly List<string> Calls = new List<string>();

        public NotesOpenHelper(string path, int version) : base(path, null, version)
        {
        }

        protected override void OnCreate()
        {
            Calls.Add("create");
            ExecuteSql("CREATE TABLE [__preferences] ([key] TEXT, [type] TEXT, [value] TEXT, PRIMARY KEY ([key], [type]))");
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            Calls.Add("upgrade " + oldVersion + "->" + newVersion);
        }
    }

    [TestFixture]
    public class SQLiteOpenHelperTests
    {
        private string path;

        [SetUp]
        public void SetUp()
        {
            path = Path.Combine(Path.GetTempPath(), "helper-" + Path.GetRandomFileName() + ".db");
            NotesOpenHelper.Calls.Clear();
        }

        [TearDown]
        public void TearDown()
        {
            SQLiteConnection.ClearAllPools();
            File.Delete(path);
        }

        [Test]
        public void NewDatabaseIsCreatedAndMapsCommonsEntities()
        {
            var helper = new NotesOpenHelper(path, 1);
            CollectionAssert.AreEqual(new[] { "create" }, NotesOpenHelper.Calls);

            var mapper = helper.MappingController.GetMapper<PreferenceEntry>();
            mapper.Insert(new PreferenceEntry { Key = "theme", Type = "String", Value = "dark" });
            mapper.Insert(new PreferenceEntry { Key = "theme", Type = "Int32", Value = "2" });

            var rows = mapper.SelectWhere("key=?", "theme");
            Assert.AreEqual(2, rows.Count);
            Assert.AreEqual("dark", rows.Find(r => r.Type == "String").Value);
        }

        [Test]
        public void VersionsDecideBetweenKeepUpgradeAndRecreate()
        {
            new NotesOpenHelper(path, 1).MappingController.GetMapper<PreferenceEntry>()
                .Insert(new PreferenceEntry { Key = "k", Type = "String", Value = "v" });

            new NotesOpenHelper(path, 1);
            new NotesOpenHelper(path, 3);
            var data = new NotesOpenHelper(path, 3).MappingController.GetMapper<PreferenceEntry>().SelectAll();
            CollectionAssert.AreEqual(new[] { "create", "upgrade 1->3" }, NotesOpenHelper.Calls);
            Assert.AreEqual(1, data.Count, "an upgrade keeps the data");

            // A file newer than the program is not downgraded: it is made again, empty.
            var older = new NotesOpenHelper(path, 2);
            Assert.AreEqual("create", NotesOpenHelper.Calls[NotesOpenHelper.Calls.Count - 1]);
            Assert.AreEqual(0, older.MappingController.GetMapper<PreferenceEntry>().SelectAll().Count);
        }

        [Test]
        public void UnreadableFileIsRecreated()
        {
            File.WriteAllText(path, "not a database");
            var helper = new NotesOpenHelper(path, 1);
            CollectionAssert.AreEqual(new[] { "create" }, NotesOpenHelper.Calls);
            Assert.AreEqual(0, helper.MappingController.GetMapper<PreferenceEntry>().SelectAll().Count);
        }
    }
}
