using System;
using System.Data.Common;

namespace SolleNix.Utils.Orm
{
	/// <summary>
	/// Represents a transaction in the database.
	/// </summary>
	public class MapperTransaction : IDisposable
	{
		/// <summary>
		/// This field is never read or assigned here; every call below opens its own connection and
		/// transaction.
		/// </summary>
		[ThreadStatic]
		private static MapperTransaction current;

		private static readonly object lockObject = new object();

		private readonly MappingController mappingController;
		private DbConnection conn;
		private DbTransaction trans;
		private int referenceCount;

		/// <summary>
		/// Creates or gets the current transaction.
		/// </summary>
		/// <param name="mappingController">The mapping controller.</param>
		/// <returns>The transaction.</returns>
		public static MapperTransaction CreateOrGetCurrent(MappingController mappingController)
		{
			// Create and return a new transaction
			return new MapperTransaction(mappingController);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MapperTransaction"/> class.
		/// </summary>
		/// <param name="mappingController">The mapping controller.</param>
		private MapperTransaction(MappingController mappingController)
		{
			// Create transaction
			this.mappingController = mappingController;
			// Each instance owns a freshly opened connection and its transaction, and disposes
			// both together.
			this.conn = this.mappingController.CreateConnection();
			this.trans = this.conn.BeginTransaction();
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			// The transaction is disposed before its connection; disposing without Commit rolls
			// the work back.
			this.trans.Dispose();
			this.conn.Dispose();
		}

		/// <summary>
		/// Creates a command bound to this transaction.
		/// </summary>
		/// <returns>The created command.</returns>
		public DbCommand CreateCommand()
		{
			// Commands must carry the transaction, or the provider rejects them or runs them
			// outside it.
			DbCommand command = this.conn.CreateCommand();
			command.Transaction = this.trans;
			return command;
		}

		/// <summary>
		/// Rolls back the transaction.
		/// </summary>
		public void Rollback()
		{
			this.trans.Rollback();
		}

		/// <summary>
		/// Commits the transaction.
		/// </summary>
		public void Commit()
		{
			this.trans.Commit();
		}
	}
}
