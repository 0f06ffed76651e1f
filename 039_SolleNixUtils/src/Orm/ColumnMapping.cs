using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using SolleNix.Utils.Extensions;

namespace SolleNix.Utils.Orm
{
	/// <summary>
	/// Provides metadata about the mapping of a column to a object propery.
	/// </summary>
	public class ColumnMapping
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnMapping"/> class.
		/// </summary>
		/// <param name="columnAttribute">The column attribute.</param>
		/// <param name="propertyInfo">The property info.</param>
		public ColumnMapping(ColumnAttribute columnAttribute, PropertyInfo propertyInfo)
		{
			// Validate parameters
			if (columnAttribute == null)
				throw new ArgumentNullException("columnAttribute");
			// A null column name on the attribute falls back to the property name, so both must be
			// usable as SQL identifiers.
			if (propertyInfo == null)
				throw new ArgumentNullException("propertyInfo");

			// Save property
			this.Property = propertyInfo;

			// Determine column name
			this.ColumnName = columnAttribute.Name ?? propertyInfo.Name;
			// The check runs before the type lookup below, so an unsupported property type fails
			// here with a MappingException naming the member instead of a KeyNotFoundException.
			if (!IsValidDbType(propertyInfo.PropertyType))
                throw new MappingException("Mapping the member '" + propertyInfo.DeclaringType.FullName + "." + propertyInfo.Name + "' of type '" + propertyInfo.PropertyType.FullName + "' to the column '" + this.ColumnName + "' is not possible, since there is no matching database type.");

			// Determine column type
			if (columnAttribute.DbType == null)
			{
				// Determine column type based on property type
				System.Type mappedType = (propertyInfo.PropertyType.BaseType == typeof(Enum)) ? typeof(Enum) : propertyInfo.PropertyType;
				// Every enum type is folded into the single System.Enum key, so any enum maps to
				// Int32 whatever its underlying type.
				this.ColumnType = ColumnMapping.SystemTypesToColumnTypes[mappedType];
			}
			else
			{
				// Use user specified column type
				this.ColumnType = ((DbType)columnAttribute.DbType);
			}
		}

		/// <summary>
		/// Gets the property.
		/// </summary>
		public PropertyInfo Property { get; private set; }

		/// <summary>
		/// Gets the name of the column.
		/// </summary>
		public string ColumnName { get; private set; }

		/// <summary>
		/// Gets the type of the database column.
		/// </summary>
		public DbType ColumnType { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the column is the primary key.
		/// </summary>
		private bool IsPrimaryKey { get; set; }

		/// <summary>
		/// Gets the value of the mapped property in the specified instance.
		/// </summary>
		/// <param name="instance">The instance which contains the mapped property.</param>
		/// <returns>The value of the mapped property in the specified instance.</returns>
		public object GetValue(object instance)
		{
			// Read value
			return this.Property.GetValue(instance);
		}

		/// <summary>
		/// Sets the value of the mapped property in the specified instance.
		/// </summary>
		/// <param name="obj">The instance which contains the mapped property.</param>
		/// <param name="value">The value to set.</param>
		public void SetValue(object obj, object value)
		{
			// Write value
			this.Property.SetValue(obj, value);
		}

		/// <summary>
		/// Determines whether the specified system type can be mapped to a valid database type.
		/// </summary>
		/// <param name="type">The type in question.</param>
		/// <returns>
		///   <c>True</c> if the specified system type can be mapped to a valid database type; otherwise, <c>false</c>.
		/// </returns>
		private static bool IsValidDbType(System.Type type) { return ColumnMapping.SystemTypesToColumnTypes.ContainsKey(type) || (type.BaseType == typeof(Enum)); }

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return this.ColumnName;
		}
		/// <summary>
		/// Keys are exact types: a Nullable of a type is supported only where it is listed, so int?
		/// and long? map but short? or bool? are rejected.
		/// </summary>
		private static readonly Dictionary<System.Type, DbType> SystemTypesToColumnTypes;

		/// <summary>
		/// The table is filled once, before any mapping is built, and is only read afterwards.
		/// </summary>
		static ColumnMapping()
		{
            ColumnMapping.SystemTypesToColumnTypes = new Dictionary<System.Type, DbType>();
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.String), DbType.String);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Int32), DbType.Int32);
            // This entry is reached through the enum folding in the constructor; an enum property
            // type never matches a key by itself.
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Enum), DbType.Int32); 
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Nullable<System.Int32>), DbType.Int32);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Int64), DbType.Int64);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Nullable<System.Int64>), DbType.Int64);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Int16), DbType.Int16);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.UInt32), DbType.UInt32);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.UInt64), DbType.UInt64);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.UInt16), DbType.UInt16);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.DateTime), DbType.DateTime);
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Boolean), DbType.Boolean);
            // Protobuf preferences (PreferenceEntry<byte[]>) keep their values as bytes.
            ColumnMapping.SystemTypesToColumnTypes.Add(typeof(System.Byte[]), DbType.Binary);
		}
	}
}
