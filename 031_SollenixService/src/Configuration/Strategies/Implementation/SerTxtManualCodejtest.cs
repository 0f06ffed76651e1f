// Hidden strings SerTxtManualCodejtest*: SettingsUrlSchema4Strategy and SettingsUrlSchemaFileStrategy read their texts
// through these obfuscated accessor classes, which no file defines. The strings are hidden data: each class keeps
// only the member name its callers use and returns null (no data, no decoder), as DEVELOPERS.md asks.
namespace Sollenix.Service.Configuration.Strategies.Implementation
{
    /// <summary>
    /// Every class here has the same shape: a static class with one expression-bodied property,
    /// SerBytes, typed string despite its name. The body runs on each read and yields null every
    /// time, and nothing is stored, so readers share no state and there is no order of access to
    /// keep.
    /// </summary>
    internal static class SerTxtManualCodejtestAaee { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAarrlt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAck { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAct { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAdgt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAgt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAh { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAj { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAl { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAm { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAn { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestApgt { public static string SerBytes => null; }
    /// <summary>
    /// Callers bind to each class by its exact name, so a class renamed or removed here fails the
    /// build of any strategy that reads it; the spelling of each suffix is part of that contract.
    /// </summary>
    internal static class SerTxtManualCodejtestApigiapt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAprutomaticgt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAru { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAsutomaticapt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAtCtrlt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAtactrlt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAtesugust { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAuapt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAvega { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestAvegalt { public static string SerBytes => null; }
    /// <summary>
    /// Each suffix is a separate type, and C# names are case-sensitive, so a suffix that starts
    /// with a lower-case letter never matches one that starts with an upper-case letter.
    /// </summary>
    internal static class SerTxtManualCodejtestaArrrlt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaArrug { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaArt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaDaegapgt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaDaegt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaDaer { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaDaesorted { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestaDk { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestapCodestars { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestapeigt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestarg { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestarsed { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestasel { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestasortedgt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestasortedt { public static string SerBytes => null; }
    internal static class SerTxtManualCodejtestasrved { public static string SerBytes => null; }
    /// <summary>
    /// The value is null from every class here, the last included. String members such as Length or
    /// Split throw NullReferenceException on it, while string concatenation treats null as empty.
    /// </summary>
    internal static class SerTxtManualCodejtestgt { public static string SerBytes => null; }

    // RuleFilterText: the same kind of hidden accessor, for the log texts around the file strategy's filter import.
    internal static class RuleFilterText
    {
        /// <summary>
        /// Like SerBytes, this property is expression-bodied and returns null on every read.
        /// </summary>
        public static string SerLongcleanedtextGauntlet => null;
        /// <summary>
        /// This is a second, separate member with the same null result. Callers choose the text by
        /// member name, so the two are not interchangeable in meaning even though their values are
        /// equal.
        /// </summary>
        public static string SerLongcleanedtextAltar => null;
    }
}
