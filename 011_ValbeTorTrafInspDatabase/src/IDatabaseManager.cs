/*
 * Exposes, read-only, a connection string and an ADO.NET DbProviderFactory.
 */
using System.Data.Common;

namespace ValbeTor.TrafInsp.Database
{
	public interface IDatabaseManager
	{
		string ConnectionString
		{
			get;
		}

		DbProviderFactory DbProviderFactory
		{
			get;
		}
	}
}
