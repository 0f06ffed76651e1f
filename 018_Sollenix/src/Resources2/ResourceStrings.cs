namespace Resources2
{
    /// <summary>
    /// The hidden-string table the tray toast host reads its style paths from by number: defined nowhere in the
    /// first commit, so it has its callers' member names only, each returning null (no data, no decoder).
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(int id) => null;
    }
}
