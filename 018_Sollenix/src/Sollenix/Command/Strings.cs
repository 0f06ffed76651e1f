namespace Sollenix.Command
{
    /// <summary>
    /// Hidden-string table of the first commit (obfuscated accessor names; no file defines it; the
    /// callers import it from a Sollenix.Resources namespace, which here would hide the
    /// Properties.Resources classes from every Sollenix.* file). Named as the callers use it; it
    /// holds no text: each member returns null.
    /// </summary>
    internal static class Strings
    {
        internal static string RetrievingYSlashNotork => null;

        internal static string AboutControl => null;
    }
}
