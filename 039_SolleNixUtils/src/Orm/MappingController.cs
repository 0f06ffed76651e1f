using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;
using SolleNix.Utils.Extensions;

namespace SolleNix.Utils.Orm
{
	/// <summary>
	/// Handles the mapping between database and object.
	/// </summary>
	public class MappingController
	{
		private static readonly Dictionary<MappingControllerKey, MappingController> instances = new Dictionary<MappingControllerKey, MappingController>();
		private readonly string connectionString;
		private readonly Dictionary<Type, object> dataMappers = new Dictionary<Type, object>();
		private readonly DbProviderFactory dbProviderFactory;
		private readonly object syncRoot = new object();
		private PreferencesMapper preferencesMapper;

		/// <summary>
		/// Initializes a new instance of the <see cref="MappingController"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="dbProviderFactory">The db provider factory.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="connectionString"/> is <c>null</c>.
		/// or
		/// <paramref name="dbProviderFactory"/> is <c>null</c>.
		/// </exception>
		public MappingController(string connectionString, DbProviderFactory dbProviderFactory)
		{
			// Validate parameters
			if (connectionString == null)
				throw new ArgumentNullException("connectionString");
			if (dbProviderFactory == null)
				throw new ArgumentNullException("dbProviderFactory");

			// Save fields
			this.dbProviderFactory = dbProviderFactory;
			this.connectionString = connectionString;
		}

		/// <summary>
		/// The controller shared by every caller of the same connection string and provider; made on first use.
		/// </summary>
		public static MappingController GetInstance(string connectionString, DbProviderFactory dbProviderFactory)
		{
			if (dbProviderFactory == null)
				throw new ArgumentNullException("dbProviderFactory");

			var key = new MappingControllerKey(connectionString, dbProviderFactory.GetType().FullName);
			lock (instances)
			{
				MappingController controller;
				if (!instances.TryGetValue(key, out controller))
				{
					controller = new MappingController(connectionString, dbProviderFactory);
					instances.Add(key, controller);
				}

				return controller;
			}
		}

		/// <summary>
		/// Gets a data mapper for the type over the given table mapping (null: the cached mapper built from the type's
		/// attributes); a non-null handler is added to the mapper's <see cref="DataMapper{T}.Exception"/>.
		/// </summary>
		public DataMapper<T> GetMapper<T>(TableMapping tableMapping, EventHandler<UnhandledExceptionEventArgs> exceptionHandler) where T : class, new()
		{
			DataMapper<T> dataMapper;
			if (tableMapping == null)
			{
				dataMapper = this.GetMapper<T>();
			}
			else
			{
				using (DbConnection conn = this.CreateConnection())
				{
					DbExecutor.ExecuteNonQuery(conn, tableMapping.BuildCreateTableStatement());
				}

				dataMapper = new DataMapper<T>(this, tableMapping);
			}

			if (exceptionHandler != null)
			{
				dataMapper.Exception += exceptionHandler;
			}

			return dataMapper;
		}

		/// <summary>
		/// Gets the data mapper for the specified type.
		/// </summary>
		/// <typeparam name="T">The type to create a data mapper for.</typeparam>
		/// <returns>A data mapper for the specified type.</returns>
		public DataMapper<T> GetMapper<T>() where T : class, new()
		{
			// The lock makes check, table creation and caching one step, so two threads cannot
			// both create and add a mapper for the same type.
			lock (this.syncRoot)
			{
				// Check whether we have already cached the mapper for the specified type
				object cachedMapper;
				if (this.dataMappers.TryGetValue(typeof(T), out cachedMapper))
				{
					// Read cached data
					return (DataMapper<T>)cachedMapper;
				}

				// Create new table mapping
				TableMapping tableMapping = TableMapping.GetTableMappingFrom(typeof(T));

				// Create table
				string createTableStatement = tableMapping.BuildCreateTableStatement();
				// The create statement runs in autocommit mode on a short-lived connection before
				// the mapper exists, so the table is present before any CRUD call.
				using (DbConnection conn = this.CreateConnection())
				{
					DbExecutor.ExecuteNonQuery(conn, createTableStatement);
				}

				// Create and cache the data mapper
				DataMapper<T> dataMapper = new DataMapper<T>(this, tableMapping);
				// Caching happens only after table creation succeeds; if it throws, nothing is
				// cached and the next call tries again.
				this.dataMappers.Add(typeof(T), dataMapper);
				return dataMapper;
			}
		}

		/// <summary>
		/// Gets the preferences mapper.
		/// </summary>
		/// <returns>The preferences mapper.</returns>
		public PreferencesMapper GetPreferencesMapper()
		{
			lock (this.syncRoot)
			{
				// Create the preferences mapper on first use
				if (this.preferencesMapper == null)
				{
					// The preferences mapper is built once per controller and shared by all
					// callers.
					this.preferencesMapper = new PreferencesMapper(this);
					// The handler shows a modal error box, so this mapper must be used on a thread
					// that can show Windows Forms dialogs.
					this.preferencesMapper.Exception += (sender, e) => { MessageBox.Show(e.ExceptionObject.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); };
				}

				// Return preferences mapper
				return this.preferencesMapper;
			}
		}

		/// <summary>
		/// Gets a preferences mapper that stores its values through the given serializer.
		/// </summary>
		public IPreferencesMapper GetPreferencesMapper<T>(SolleNix.Utils.Serializers.ISerializer<T> serializer)
		{
			return new PreferencesMapper<T>(this, serializer);
		}

		internal DbProviderFactory DbProviderFactory
		{
			get { return dbProviderFactory; }
		}

		/// <summary>
		/// Creates the connection.
		/// </summary>
		/// <returns></returns>
		internal DbConnection CreateConnection()
		{
			// Create connection
			DbConnection conn = this.dbProviderFactory.CreateConnection();
			// Every call returns a new, already opened connection that the caller must dispose.
			conn.ConnectionString = this.connectionString;

			// Open connection
			conn.Open();

			// Return it
			return conn;
		}
	}
}
