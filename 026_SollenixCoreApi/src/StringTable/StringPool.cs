// Hidden-string table that NfRulesApi reads (`using StringTable;`) and that no first-commit file
// defines: only the member names its callers use, each returning null; no data, no decoder.
namespace StringTable
{
    internal static class StringPool
    {
        internal static string DecodedText126() => null;
        internal static string DecodedText127() => null;
        internal static string DecodedText128() => null;
        internal static string DecodedText136() => null;
        internal static string DecodedText137() => null;
        internal static string DecodedText138() => null;
        internal static string DecodedText139() => null;
        internal static string DecodedText140() => null;
        internal static string DecodedText141() => null;
        internal static string DecodedText142() => null;
        internal static string DecodedText147() => null;
        internal static string DecodedText148() => null;
        internal static string DecodedText152() => null;
        internal static string DecodedText153() => null;
        internal static string DecodedText154() => null;
        internal static string DecodedText165() => null;
        internal static string DecodedText170() => null;
        internal static string DecodedText171() => null;
        internal static string DecodedText172() => null;
        internal static string DecodedText173() => null;
        internal static string DecodedText174() => null;
        internal static string DecodedText243() => null;
    }
}
