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
		/// The thread's open transaction; calls made inside it join it instead of opening another connection.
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
			lock (lockObject)
			{
				if (current != null && current.mappingController == mappingController)
				{
					current.referenceCount++;
					return current;
				}

				// Another database's transaction stays the thread's current one.
				var transaction = new MapperTransaction(mappingController) { referenceCount = 1 };
				if (current == null)
				{
					current = transaction;
				}

				return transaction;
			}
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
			// both together when its outermost user does.
			this.conn = this.mappingController.CreateConnection();
			this.trans = this.conn.BeginTransaction();
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			lock (lockObject)
			{
				if (--this.referenceCount > 0)
				{
					return;
				}

				if (current == this)
				{
					current = null;
				}
			}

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
			// Only the outermost user ends the shared transaction.
			if (this.referenceCount > 1)
			{
				return;
			}

			this.trans.Rollback();
		}

		/// <summary>
		/// Commits the transaction.
		/// </summary>
		public void Commit()
		{
			if (this.referenceCount > 1)
			{
				return;
			}

			this.trans.Commit();
		}
	}
}
