namespace YmooAZhRoRdX7flRPG
{
    /// <summary>
    /// Hidden-string table that its callers use and no file defines: their member name only,
    /// returning null (the texts are not in the first commit and are not decoded).
    /// </summary>
    internal static class asBIMyPo764TEYg5Ry
    {
        public static string mwaSrS0oXQ(int id) => null;
    }
}
