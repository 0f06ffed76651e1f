/*
 * Opens a SQLite database at a given path, doing nothing on create or upgrade, so an existing file
 * is read as is.
 */
using Sollenix.Commons.Orm;

namespace Sollenix.Service.Database
{
	public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
	{
		public DefaultDatabaseOpenHelper(string databasePath)
			: base(databasePath)
		{
		}

		//NO :OBF
		protected override void OnCreate()
		{
		}

#pragma warning disable 672
		//NO :OBF
		protected override void OnUpgrade(int oldVersion, int newVersion)
		{
		}
#pragma warning restore 672
	}
}
