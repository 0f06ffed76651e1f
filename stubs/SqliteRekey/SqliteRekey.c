/* Stand-in for sqlite3_rekey of the SQLite encryption extension, which Debian's libsqlite3 lacks:
   System.Data.SQLite's ChangePassword calls it. A database can only stay without a key here. */
int sqlite3_rekey(void *db, const void *key, int length)
{
    (void)db;
    (void)key;
    return length == 0 ? 0 /* SQLITE_OK */ : 1 /* SQLITE_ERROR */;
}
