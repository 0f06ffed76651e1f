namespace StringTables
{
    /// <summary>
    /// Hidden-string table the obfuscator left out of this part: member names only, returns null (no data, no decoder).
    /// </summary>
    internal static class ResourceStrings
    {
        internal static object ThClyatOSJ(int id) { return null; }
    }
}
