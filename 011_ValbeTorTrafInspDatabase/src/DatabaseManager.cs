using System.Data.Common;
using System.Data.SQLite;

namespace ValbeTor.TrafInsp.Database
{
	/// <summary>
	/// The plug-in's local store of filter rules: an SQLite file at the given location (SQLite creates it on
	/// the first connection; the ORM's mappers create their tables).
	/// </summary>
	public class DatabaseManager : IDatabaseManager
	{
		private readonly string databaseLocation;

		public DatabaseManager(string databaseLocation)
		{
			this.databaseLocation = databaseLocation;
			DbProviderFactory = new SQLiteFactory();
		}

		public string ConnectionString
		{
			get { return string.Format("Data Source={0}", databaseLocation); }
		}

		public DbProviderFactory DbProviderFactory { get; private set; }
	}
}
