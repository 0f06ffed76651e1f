/*
 * Opens an SQLite database at a given path with empty create and upgrade hooks; the service helper
 * uses it to read existing preferences.
 */
using System;
using Sollenix.Commons.Orm;

namespace Sollenix.Service.Database
{
    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        public DefaultDatabaseOpenHelper(String databasePath)
            : base(databasePath)
        {
        }

        protected override void OnCreate()
        {
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
        }
    }
}
