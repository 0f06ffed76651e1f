namespace Sollenix.Service.Models.Constants.SerializableMessage.Exc1
{
    /// <summary>
    /// Hidden-string table of SerializableMessage's exception texts. Its data and decoder are not in
    /// the tree: the members its caller uses stand here by name only and return null.
    /// </summary>
    internal static class Exceptions
    {
        internal static string Y() => null;

        internal static string A1() => null;

        internal static string Y1() => null;

        internal static string Y2() => null;

        internal static string Y3() => null;
    }
}
