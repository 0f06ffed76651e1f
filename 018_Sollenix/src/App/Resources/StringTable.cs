namespace App.Resources
{
    /// <summary>
    /// Hidden-string table that its callers use and no file defines: their member names only,
    /// each returning null (the texts are not in the first commit and are not decoded).
    /// </summary>
    internal static class StringTable
    {
        public static string GetString9() => null;

        public static string GetText843() => null;

        public static string GetText861() => null;

        public static string GetText862() => null;

        public static string GetText863() => null;

        public static string GetText864() => null;

        public static string GetText895() => null;

        public static string GetPropertyText() => null;

        public static string GetString102() => null;
    }
}
