/*
 * Internal abstract class whose static methods each return SQL text as a string. Most take only a
 * TableMapping; BuildSelectMaxAutoincrement also takes a PrimaryKeyMapping, BuildSelectCustom
 * takes a caller's WHERE clause, and BuildVacuum takes nothing. Since it is abstract and has only
 * static members, it is called through its type name and not instantiated. The two private helpers
 * take dynamic arguments, so calls to them are bound at runtime.
 */
namespace SolleNix.Utils.Orm
{
    using System.Collections.Generic;
    internal abstract class QueryBuilder
    {
        private static string GetDataResultString(dynamic separator, dynamic format, IEnumerable<ColumnMapping> columnMappings) {
            return default(string);
        }
        private static string GetQuestionMarks(dynamic columnsCount) {
            return default(string);
        }
        public static string BuildSelectAll(TableMapping tableMapping) {
            return default(string);
        }
        public static string BuildSelectMaxAutoincrement(TableMapping tableMapping, PrimaryKeyMapping primaryKeyMapping) {
            return default(string);
        }
        public static string BuildSelectCustom(TableMapping tableMapping, string whereClause) {
            return default(string);
        }
        public static string BuildSelect(TableMapping tableMapping) {
            return default(string);
        }
        public static string BuildInsert(TableMapping tableMapping) {
            return default(string);
        }
        public static string BuildDeleteAll(TableMapping tableMapping) {
            return default(string);
        }
        public static string BuildDelete(TableMapping tableMapping) {
            return default(string);
        }
        public static string BuildUpdate(TableMapping tableMapping) {
            return default(string);
        }
        public static string BuildVacuum() {
            return default(string);
        }
    }
}
