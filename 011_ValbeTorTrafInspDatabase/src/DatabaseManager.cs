using System.Data.Common;
using System.Data.SQLite;
using System.IO;

namespace ValbeTor.TrafInsp.Database
{
	/// <summary>
	/// The plug-in's local store of filter rules: an SQLite file at the given location, created with the
	/// plug-in's table (FilterListRule's mapping) when it does not exist yet.
	/// </summary>
	public class DatabaseManager : IDatabaseManager
	{
		private const string CreateScript =
			"CREATE TABLE IF NOT EXISTS [filter_rules] ([filter_id] INTEGER NOT NULL, [rule_id] INTEGER NOT NULL, [rule_text] TEXT, [enabled] BOOLEAN, PRIMARY KEY ([filter_id], [rule_id]))";

		private readonly string databaseLocation;

		public DatabaseManager(string databaseLocation)
		{
			this.databaseLocation = databaseLocation;
			DbProviderFactory = new SQLiteFactory();
			if (!File.Exists(databaseLocation))
			{
				using (var connection = new SQLiteConnection(ConnectionString))
				{
					connection.Open();
					using (var command = connection.CreateCommand())
					{
						command.CommandText = CreateScript;
						command.ExecuteNonQuery();
					}
				}
			}
		}

		public string ConnectionString
		{
			get { return string.Format("Data Source={0}", databaseLocation); }
		}

		public DbProviderFactory DbProviderFactory { get; private set; }
	}
}
