namespace xz
{
    /// <summary>
    /// Hidden-string table of the service (log texts, a cache key, a filter description, a URL
    /// prefix, resource names). Its data and decoder are not in the tree: the members its callers
    /// use stand here by name only and return null.
    /// </summary>
    internal static class ahj
    {
        internal static string Cz() => null;

        internal static string xY() => null;

        internal static string DA() => null;

        internal static string DU() => null;

        internal static string Du() => null;

        internal static string dE() => null;

        internal static string dF() => null;

        internal static string dG() => null;

        internal static string dH() => null;

        internal static string dI() => null;

        internal static string dd() => null;

        internal static string de() => null;

        internal static string df() => null;

        internal static string dg() => null;

        internal static string dh() => null;

        internal static string di() => null;

        internal static string lT() => null;

        internal static string ls() => null;
    }
}
