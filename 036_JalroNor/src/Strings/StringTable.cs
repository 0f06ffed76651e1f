namespace Strings
{
    /// <summary>
    /// Stand-in for the encoded string table the service host reads (service name, description and
    /// log texts). The table itself is not in the tree: each accessor the callers use returns null.
    /// </summary>
    internal static class StringTable
    {
        internal static string GetString0() => null;
        internal static string GetString1() => null;
        internal static string GetString2() => null;
        internal static string GetString3() => null;
        internal static string GetString4() => null;
        internal static string GetString5() => null;
        internal static string GetString6() => null;
        internal static string GetString7() => null;
        internal static string GetString8() => null;
        internal static string GetString9() => null;
        internal static string GetString10() => null;
        internal static string GetString11() => null;
        internal static string GetString12() => null;
        internal static string GetString13() => null;
        internal static string GetString14() => null;
        internal static string GetString15() => null;
        internal static string GetString16() => null;
        internal static string GetString17() => null;
        internal static string GetString18() => null;
        internal static string GetString19() => null;
        internal static string GetString20() => null;
        internal static string GetString21() => null;
        internal static string GetString22() => null;
        internal static string GetString23() => null;
    }
}
