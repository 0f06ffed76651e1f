namespace Sollenix.Service
{
    /// <summary>
    /// Stand-in for the encoded string table the statistics services read (SQL pragmas, host prefixes,
    /// log texts). The table is not in the tree and is not decoded: each text is null.
    /// </summary>
    internal static class CoreStrings
    {
        internal static string A(params int[] key) => null;
    }
}
