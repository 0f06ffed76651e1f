/* Stand-in for the SQLite encryption entry points sqlite3_key and sqlite3_rekey, which System.Data.SQLite
   calls (Password= in a connection string, SQLiteConnection.ChangePassword) and Debian's libsqlite3 lacks.
   Linked against libsqlite3, so every other sqlite3_* call goes through to it. An empty key means an
   unencrypted database and succeeds; a real key is refused (SQLITE_ERROR): this build cannot encrypt. */
int sqlite3_key(void *db, const void *key, int length) { return length == 0 ? 0 : 1; }
int sqlite3_rekey(void *db, const void *key, int length) { return length == 0 ? 0 : 1; }
