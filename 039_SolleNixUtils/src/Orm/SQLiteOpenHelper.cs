/*
 * Abstract base for a SQLite database helper, constructed with a database path, an encryption key
 * and a version number. Subclasses implement OnCreate and OnUpgrade, which receives the old and
 * new version numbers. They can run SQL text through the protected ExecuteSql,
 * ExecuteSqlAndSetPassword and ExecuteScalar helpers, where ExecuteScalar returns a dynamic
 * result.
 */
namespace SolleNix.Utils.Orm
{
    using System.Data.SQLite;
    public abstract class SQLiteOpenHelper
    {
        private readonly string databasePath;
        private readonly int databaseVersion;
        private readonly string encryptionKey;
        private readonly string connectionString;
        private readonly MappingController mappingController;
        protected SQLiteOpenHelper(string databasePath, string encryptionKey, int databaseVersion) {
        }
        public MappingController MappingController { get; }
        protected abstract void OnCreate();
        protected abstract void OnUpgrade(int oldVersion, int newVersion);
        protected void ExecuteSql(string sql) {
        }
        protected void ExecuteSqlAndSetPassword(string sql) {
        }
        protected dynamic ExecuteScalar(string sql) {
            return default(dynamic);
        }
        private void CreateTables() {
        }
        private void DropTables() {
        }
        private void InsertInitData() {
        }
    }
}
