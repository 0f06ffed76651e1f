/*
 * Reads a table layout from a class by reflection. The table name comes from its TableAttribute,
 * and each public property carrying a ColumnAttribute becomes one ColumnMapping; key properties
 * are also recorded as PrimaryKeyMapping. QueryBuilder turns the result into SQL text. Failures
 * while reading surface as MappingException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Sollenix.Commons.Orm
{
    using ColumnMapping = SolleNix.Utils.Orm.ColumnMapping;

    public class TableMapping
    {
        #region Constructors

        public TableMapping(Type type)
        {
            try
            {
                // Only attributes declared on the type itself count, because inherit is false, and
                // the first one found is used.
                var tableAttrs = type.GetCustomAttributes(typeof(SolleNix.Utils.Orm.TableAttribute), false);
                if (tableAttrs.Length == 0)
                    throw new MappingException("No TableAttribute on class " + type.FullName);
                var tableAttribute = (SolleNix.Utils.Orm.TableAttribute)tableAttrs[0];

                DomainType = type;
                // A null TableName on the attribute falls back to the class's short name.
                TableName = tableAttribute.TableName ?? type.Name;

                LoadColumnMappings(type);
            }
            catch (MappingException)
            {
                // A MappingException passes through unchanged, and any other exception is wrapped
                // with the type name, so callers need only catch MappingException.
                throw;
            }
            catch (Exception e)
            {
                throw new MappingException("Error occured while building table mapping for " + type.FullName, e);
            }
        }

        private void LoadColumnMappings(Type type)
        {
            var columnList = new List<ColumnMapping>();
            var primaryColumnList = new List<PrimaryKeyMapping>();

            foreach (var propertyInfo in type.GetProperties())
            {
                var columnAttrs = propertyInfo.GetCustomAttributes(typeof(SolleNix.Utils.Orm.ColumnAttribute), false);
                if (columnAttrs.Length > 0)
                {
                    var columnAttribute = (SolleNix.Utils.Orm.ColumnAttribute)columnAttrs[0];
                    var columnMapping = new ColumnMapping(columnAttribute, propertyInfo);
                    columnList.Add(columnMapping);
                    // PrimaryKeyAttribute is a kind of ColumnAttribute, so a key property lands in
                    // both lists: it stays mapped as a column and is also recorded as a key.
                    var primKeyAttr = columnAttribute as SolleNix.Utils.Orm.PrimaryKeyAttribute;
                    if (primKeyAttr != null)
                    {
                        primaryColumnList.Add(new PrimaryKeyMapping(primKeyAttr, propertyInfo));
                    }
                }
            }
            if (columnList.Count == 0)
                throw new MappingException("No column mappings found for " + type.FullName);
            ColumnMappings = columnList;
            // PrimaryKeyMappings stays null rather than empty when no key property exists;
            // QueryBuilder and IsCompositePrimaryKey both test for null.
            if (primaryColumnList.Count > 0)
                PrimaryKeyMappings = primaryColumnList;
        }

        #endregion

        #region Properties

        public Type DomainType { get; private set; }
        public string TableName { get; private set; }

        public IEnumerable<ColumnMapping> ColumnMappings { get; private set; }

        public IEnumerable<PrimaryKeyMapping> PrimaryKeyMappings { get; private set; }

        public bool IsCompositePrimaryKey
        {
            get
            {
                if (PrimaryKeyMappings == null)
                    return false;
                // The cast holds because LoadColumnMappings assigns only a List here. A key of two
                // or more columns counts as composite.
                var list = (List<PrimaryKeyMapping>)PrimaryKeyMappings;
                return list.Count > 1;
            }
        }
        #endregion

        /// <summary>
        /// Lists the table name and one line per column, then the key columns when there are any.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(TableName);
            sb.AppendLine(":");
            foreach (var columnMapping in ColumnMappings)
            {
                sb.AppendLine(columnMapping.ToString());
            }
            if (PrimaryKeyMappings != null)
            {
                sb.AppendLine("Primary key:");
                foreach (var primaryKeyMapping in PrimaryKeyMappings)
                {
                    sb.AppendLine(primaryKeyMapping.ToString());
                }
            }

            return sb.ToString();
        }
    }
}
