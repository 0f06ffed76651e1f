namespace Sollenix.Resources
{
    /// <summary>
    /// Hidden-string table of the first commit (obfuscated accessor names; no file defines it).
    /// Its members are named as the callers use them and hold no text: each returns null.
    /// </summary>
    internal static class Strings
    {
        internal static string RetrievingYSlashNotork => null;

        internal static string AboutControl => null;
    }
}
