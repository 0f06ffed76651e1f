/*
 * A static set of parameterless string getters, each returning null with no state, lookup or
 * shared data behind it, so any of them can be called at any time and in any order.
 */
namespace App.Text
{
    /// <summary>
    /// Hidden-string table the obfuscator left out of this part: member names only, each returns null (no data, no decoder).
    /// </summary>
    internal static class StringTable
    {
        /// <summary>
        /// Every getter here returns null. A caller that passes the result to string.Format as the
        /// format argument gets an ArgumentNullException. Concatenation with + treats it as an
        /// empty string, and string.IsNullOrEmpty reports true. Any code using these getters has to
        /// allow for null.
        /// </summary>
        internal static string GetString0() { return null; }
        internal static string GetString1() { return null; }
        internal static string GetString2() { return null; }
        internal static string GetString3() { return null; }
        internal static string GetString4() { return null; }
        internal static string GetString5() { return null; }
        internal static string GetString6() { return null; }
        internal static string GetString7() { return null; }
        internal static string GetString8() { return null; }
        internal static string GetString9() { return null; }
        internal static string GetString10() { return null; }
        internal static string GetString11() { return null; }
        internal static string GetString12() { return null; }
        internal static string GetString13() { return null; }
        internal static string GetString14() { return null; }
        internal static string GetString15() { return null; }
        internal static string GetString16() { return null; }
        internal static string GetString17() { return null; }
        internal static string GetString18() { return null; }
        internal static string GetString19() { return null; }
        internal static string GetString20() { return null; }
        internal static string GetString21() { return null; }
        internal static string GetString22() { return null; }
        internal static string GetString23() { return null; }
        internal static string GetString24() { return null; }
        internal static string GetString25() { return null; }
        internal static string GetString26() { return null; }
        internal static string GetString27() { return null; }
        /// <summary>
        /// Numbering resumes at 58 after 27, so the number in a name is not the getter's position
        /// in the class. For example, GetString58 is the 29th getter.
        /// </summary>
        internal static string GetString58() { return null; }
        internal static string GetString59() { return null; }
        internal static string GetString60() { return null; }
        internal static string GetString61() { return null; }
        internal static string GetString62() { return null; }
        internal static string GetString63() { return null; }
        internal static string GetString64() { return null; }
        internal static string GetString65() { return null; }
        internal static string GetString66() { return null; }
        internal static string GetString67() { return null; }
        internal static string GetString68() { return null; }
        internal static string GetString69() { return null; }
        internal static string GetString70() { return null; }
        internal static string GetString71() { return null; }
        internal static string GetString72() { return null; }
        internal static string GetString73() { return null; }
        internal static string GetString74() { return null; }
        internal static string GetString75() { return null; }
        internal static string GetString76() { return null; }
        internal static string GetString77() { return null; }
        internal static string GetString78() { return null; }
        internal static string GetString79() { return null; }
        internal static string GetString80() { return null; }
        /// <summary>
        /// GetString81 is the last getter. The class holds 52 of them: 28 numbered 0 to 27 and 24
        /// numbered 58 to 81.
        /// </summary>
        internal static string GetString81() { return null; }
    }
}
