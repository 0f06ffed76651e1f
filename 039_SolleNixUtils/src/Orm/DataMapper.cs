using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Diagnostics;

namespace SolleNix.Utils.Orm
{
	/// <summary>
	/// Represents a object relational mapping (ORM) for one data type. Provides CRUD operations.
	/// </summary>
	/// <typeparam name="T">The data type that is mapped by this instance. </typeparam>
	public class DataMapper<T> : IDataMapper where T : class, new()
	{
		private readonly MappingController mappingController;
		private readonly TableMapping tableMapping;
		private readonly string selectAllStatement;
		private readonly string selectByPrimaryKeyStatement;
		private readonly string insertStatement;
		private readonly string updateStatement;
		private readonly string deleteStatement;
		private readonly string deleteAllStatement;
		private readonly string vacuumStatement;

		/// <summary>
		/// Occurs when an unhandled exception was thrown.
		/// </summary>
		public EventHandler<UnhandledExceptionEventArgs> Exception;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataMapper&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="mappingController">The mapping controller.</param>
		/// <param name="tableMapping">The table mapping.</param>
        /// <exception cref="System.ArgumentNullException">
        /// The specified <paramref name="mappingController"/> is <c>null</c>.
        /// or
        /// The specified <paramref name="tableMapping"/> is <c>null</c>.
        /// </exception>
		internal DataMapper(MappingController mappingController, TableMapping tableMapping)
		{
			// Validate parameters
			if (mappingController == null)
				throw new ArgumentNullException("mappingController");
			if (tableMapping == null)
				throw new ArgumentNullException("tableMapping");

			// Save arguments
			this.mappingController = mappingController;
			this.tableMapping = tableMapping;

			// Precompute often needed SQL statements
			this.selectAllStatement = string.Format("SELECT \"{0}\" FROM \"{1}\";", string.Join("\", \"", this.tableMapping.Columns.Select(a => a.ColumnName).ToArray()), this.tableMapping.TableName);
			this.selectByPrimaryKeyStatement = string.Format("SELECT \"{0}\" FROM \"{1}\" WHERE \"{2}\"=?;", string.Join("\", \"", this.tableMapping.Columns.Select(a => a.ColumnName).ToArray()), this.tableMapping.TableName, this.tableMapping.PrimaryKey.ColumnName);
			this.insertStatement = string.Format("INSERT INTO {0} (\"{1}\") VALUES ({2});", this.tableMapping.TableName, string.Join("\", \"", this.tableMapping.Columns.Select(a => a.ColumnName).ToArray()), string.Join(", ", this.tableMapping.Columns.Select(a => "?").ToArray()));
			this.updateStatement = string.Format("UPDATE {0} SET \"{1}\"=? WHERE \"{2}\"=?;", this.tableMapping.TableName, string.Join("\"=?, \"", this.tableMapping.Columns.Where(a => a != this.tableMapping.PrimaryKey).Select(a => a.ColumnName).ToArray()), this.tableMapping.PrimaryKey.ColumnName);
			this.deleteStatement = string.Format("DELETE FROM {0} WHERE ({1}=?);", this.tableMapping.TableName, this.tableMapping.PrimaryKey.ColumnName);
			this.deleteAllStatement = string.Format("DELETE FROM {0};", this.tableMapping.TableName);
			this.vacuumStatement = "Vacuum";
		}

		/// <summary>
		/// Handles an unhandled exception by raising the <see cref="Exception"/> event.
		/// </summary>
		/// <param name="ex">The exception to handle.</param>
		private void OnException(Exception ex)
		{
			// Raise event
			if (this.Exception != null)
				this.Exception(this, new UnhandledExceptionEventArgs(ex, false));
		}

		/// <summary>
		/// Creates an instance of <see cref="T"/> from the supplied db data reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <returns></returns>
		private T GetInstanceFrom(DbDataReader reader)
		{
			// Create new instance
			T obj = new T();

			// Fill it with the data of the db data reader
			foreach (var item in this.tableMapping.Columns)
			{
				item.SetValue(obj, reader[item.ColumnName]);
			}

			// Return created instance
			return obj;
		}

		/// <summary>
		/// Sets the parameters required for UPDATE.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <param name="command">The command.</param>
		private void SetUpdateParameters(T obj, DbCommand command)
		{
			// Add parameters for update statement
			foreach (var item in this.tableMapping.Columns.Where(a => a != this.tableMapping.PrimaryKey))
			{
				// Add value
				this.AddParameter(item.GetValue(obj), command);
			}
			this.AddParameter(this.tableMapping.PrimaryKey.GetValue(obj), command);
		}
        
        /// <summary>
        /// Sets the parameters required for INSERT.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="command">The command.</param>
        private void SetParameters(T obj, DbCommand command)
		{
			// Add parameters for insert statement
            foreach (var item in this.tableMapping.Columns)
			{
                if (item == this.tableMapping.PrimaryKey && item.ColumnType == DbType.Int64)
                {
                    // Primary Key AUTO_INCREMENT handling
                    if (item.GetValue(obj) != null && (long)item.GetValue(obj) == default(long)) // if primaryKey is not set
                    {
                        this.AddParameter(null, command); // AUTO_INCREMENT is enabled
                    }
                    else
                    {
                        this.AddParameter(item.GetValue(obj), command); // AUTO_INCREMENT override possible
                    }
                    continue;
                }
				// Add value    
				this.AddParameter(item.GetValue(obj), command);
			}
		}
        
        /// <summary>
        /// Adds the parameter.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="command">The command.</param>
        private void AddParameter(object value, DbCommand command)
        {
            // Add value
            var parameter = command.CreateParameter();
            if (value == null)
                parameter.Value = DBNull.Value;
            else
                parameter.Value = value;
            command.Parameters.Add(parameter);
        }

        #region Information
        /// <summary>
        /// Gets the managed connection.
        /// </summary>
        public DbConnection CreateConnection()
        {
            // Create and open the connection
            var connection = this.mappingController.CreateConnection();
            // Return the connection
            return connection;
        }

        /// <summary>
        /// Creates a new transaction and returns the created transaction.
        /// </summary>
        public MapperTransaction BeginTransaction()
        {
            return MapperTransaction.CreateOrGetCurrent(this.mappingController);
        }
        #endregion

        #region Select
        /// <summary>
        /// Executes the statement and returns the scalar result.
        /// </summary>
        /// <param name="statement">The statement to execute.</param>
        /// <returns>The scalar result of the statement.</returns>
        public object SelectScalar(string statement)
        {
            // Validate parameters
            if (statement == null)
                throw new ArgumentNullException("statement");

            // Execute the statement
            return this.ExecuteScalarStatement(statement);
        }

        /// <summary>
        /// Executes the statement within a transaction and returns the scalar result.
        /// </summary>
        /// <param name="statement">The statement to execute.</param>
        /// <returns>The scalar result of the statement.</returns>
        private object ExecuteScalarStatement(string statement)
        {
            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text
                    command.CommandText = statement;

                    // Execute command
                    try
                    {
                        // Return the scalar
                        return command.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Selects the element by primary key.
        /// </summary>
        /// <param name="primaryKey">The primary key to look for.</param>
        /// <returns>The object with the specified primary key or null if it doesn't exist.</returns>
        public T Select(object primaryKey)
        {
            // Validate parameters
            if (primaryKey == null)
                throw new ArgumentNullException("primaryKey");

            // Execute command
            return this.SelectByPrimaryKey(primaryKey);
        }

        /// <summary>
        /// Selects the element by primary key.
        /// </summary>
        /// <param name="primaryKey">The primary key to look for.</param>
        /// <returns>The object with the specified primary key or null if it doesn't exist.</returns>
        private T SelectByPrimaryKey(object primaryKey)
        {
            var result = this.ExecuteQuery(this.selectByPrimaryKeyStatement, primaryKey);
            return (result.Count == 1) ? result[0] : null;
        }

        /// <summary>
        /// Selects all objects matching the supplied where clause.
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>A list of all objects matching the supplied where clause.</returns>
        public List<T> SelectWhere(string whereClause, params object[] parameters)
        {
            return this.ExecuteQuery(this.selectAllStatement.Replace(";", " WHERE " + whereClause + ";"), parameters);
        }

        /// <summary>
        /// Executes the supplied statement with the supplied parameters and reads all resulting objects.
        /// </summary>
        /// <param name="statement">The SQL statement.</param>
        /// <param name="parameters">The values of the parameter placeholders.</param>
        /// <returns>All objects which match the SQL statement.</returns>
        private List<T> ExecuteQuery(string statement, params object[] parameters)
        {
            // Create output container
            var list = new List<T>();

            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text
                    command.CommandText = statement;

                    // Add the parameters
                    if (parameters != null)
                    {
                        foreach (var parameter in parameters)
                        {
                            this.AddParameter(parameter, command);
                        }
                    }

                    // Execute command
                    try
                    {
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Create new  instance and fill it with values from the database
                                list.Add(this.GetInstanceFrom(reader));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }

                    // Return the list
                    return list;
                }
            }
        }

        /// <summary>
        /// Selects all objects using the supplied raw statement.
        /// </summary>
        /// <param name="statement">The SQL statement.</param>
        /// <returns>All objects which match the SQL statement.</returns>
        public List<T> SelectStatement(string statement)
        {
            // Validate parameters
            if (statement == null)
                throw new ArgumentNullException("statement");

            // Execute the statement
            return this.ReadAll(statement);
        }

        /// <summary>
        /// Reads all objects returned by the supplied raw statement.
        /// </summary>
        /// <param name="statement">The SQL statement.</param>
        /// <returns>All objects which match the SQL statement.</returns>
        private List<T> ReadAll(string statement)
        {
            return this.ExecuteQuery(statement, new object[0]);
        }

        /// <summary>
        /// Selects all objects.
        /// </summary>
        /// <returns>A list of all objects after select.</returns>
        public List<T> SelectAll()
        {
            // Return the selection
            return this.SelectStatement(this.selectAllStatement);
        }

        /// <summary>
        /// Selects the first object in database.
        /// </summary>
        /// <returns>The first object in database or <c>null</c> if there is none.</returns>
        public T SelectFirst()
        {
            // Prepare SQL statement
            string selectFirst = this.selectAllStatement.Replace(";", " LIMIT 1;");

            // Return the first object
            var result = this.SelectStatement(selectFirst);
            return (result.Count == 1) ? result[0] : null;
        }
        #endregion

        #region Insert
        /// <summary>
        /// Inserts the specified object into the database.
        /// </summary>
        /// <param name="obj">The object to insert.</param>
        public void Insert(T obj)
        {
            // Validate parameters
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Insert the data
            this.InsertObject(obj);
        }

        /// <summary>
        /// Inserts the specified object into the database within a transaction.
        /// </summary>
        /// <param name="obj">The object to insert.</param>
        private void InsertObject(T obj)
        {
            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text and parameters
                    command.CommandText = this.insertStatement;
                    this.SetParameters(obj, command);

                    // Execute command
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }
                }

                // Commit the changes
                transaction.Commit();
            }
        }
        
        /// <summary>
        /// Inserts the supplied objects into the database.
        /// </summary>
        /// <param name="objects">The objects to insert.</param>
        public void InsertAll(IEnumerable<T> objects)
        {
            // Validate parameters
            if (objects == null)
                throw new ArgumentNullException("objects");

            // Insert all objects
            this.InsertObjects(objects);
        }

        /// <summary>
        /// Inserts the supplied objects into the database within one transaction.
        /// </summary>
        /// <param name="objects">The objects to insert.</param>
        private void InsertObjects(IEnumerable<T> objects)
        {
            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                foreach (var obj in objects)
                {
                    // Create DB command
                    using (var command = transaction.CreateCommand())
                    {
                        // Set command text and parameters
                        command.CommandText = this.insertStatement;
                        this.SetParameters(obj, command);

                        // Execute command
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception ex)
                        {
#if DEBUG
                            Debug.WriteLine(command.CommandText);
#endif
                            // Handle exception
                            this.OnException(ex);
                            throw;
                        }
                    }
                }

                // Commit the changes
                transaction.Commit();
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the object within the database. Requires the primary key.
        /// </summary>
        /// <param name="obj">The object to update.</param>
        public void Update(T obj)
        {
            // Validate parameters
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Update the data
            this.UpdateObject(obj);
        }

        /// <summary>
        /// Updates the supplied objects into the database. Requires the primary key.
        /// </summary>
        /// <param name="objects">The objects to update.</param>
        public void UpdateAll(IEnumerable<T> objects)
        {
            // Validate parameters
            if (objects == null)
                throw new ArgumentNullException("objects");

            // Update all objects
            foreach (var obj in objects)
            {
                this.UpdateObject(obj);
            }
        }

        /// <summary>
        /// Updates the object within the database within a transaction.
        /// </summary>
        /// <param name="obj">The object to update.</param>
        private void UpdateObject(T obj)
        {
            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text and parameters
                    command.CommandText = this.updateStatement;
                    this.SetUpdateParameters(obj, command);

                    // Execute command
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }
                }

                // Commit the changes
                transaction.Commit();
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the specified object in the database. Requires the primary key.
        /// </summary>
        /// <param name="obj">The object to delete.</param>
        public void Delete(T obj)
        {
            // Validate parameters
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Delete the data
            this.DeleteObject(obj);
        }

        /// <summary>
        /// Deletes the specified object in the database within a transaction.
        /// </summary>
        /// <param name="obj">The object to delete.</param>
        private void DeleteObject(T obj)
        {
            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text and primary key parameter
                    command.CommandText = this.deleteStatement;
                    this.AddParameter(this.tableMapping.PrimaryKey.GetValue(obj), command);

                    // Execute command
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }
                }

                // Commit the changes
                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes all objects which match the supplied where clause.
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        public void DeleteWhere(string whereClause)
        {
            // Delete specified objects
            this.DeleteMatching(whereClause);
        }

        /// <summary>
        /// Deletes all objects which match the supplied where clause within a transaction.
        /// </summary>
        /// <param name="whereClause">The where clause.</param>
        private void DeleteMatching(string whereClause)
        {
            string deleteStatement = string.Format("DELETE FROM {0} WHERE ({1});", this.tableMapping.TableName, whereClause);

            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text
                    command.CommandText = deleteStatement;

                    // Execute command
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }
                }

                // Commit the changes
                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes the table.
        /// </summary>
        public void DeleteAll()
        {
            // Delete all objects
            this.DeleteAllObjects();
        }

        /// <summary>
        /// Deletes all objects of the table within a transaction.
        /// </summary>
        private void DeleteAllObjects()
        {
            // Start the transaction
            using (var transaction = MapperTransaction.CreateOrGetCurrent(this.mappingController))
            {
                // Create DB command
                using (var command = transaction.CreateCommand())
                {
                    // Set command text
                    command.CommandText = this.deleteAllStatement;

                    // Execute command
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
#if DEBUG
                        Debug.WriteLine(command.CommandText);
#endif
                        // Handle exception
                        this.OnException(ex);
                        throw;
                    }
                }

                // Commit the changes
                transaction.Commit();
            }
        }
        #endregion

        #region Other
        /// <summary>
        /// Compresses the database.
        /// </summary>
        public void Vacuum()
        {
            this.Compact();
        }

        /// <summary>
        /// Compresses the database outside of any transaction.
        /// </summary>
        private void Compact()
        {
            using (var connection = this.mappingController.CreateConnection())
            {
                try
                {
                    DbExecutor.ExecuteNonQuery(connection, this.vacuumStatement);
                }
                catch (Exception ex)
                {
                    // Handle exception
                    this.OnException(ex);
                    throw;
                }
            }
        }
        #endregion
	}
}
