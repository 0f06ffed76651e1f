/*
 * A static class in which every member hands back null. One method returns a null byte array,
 * thirteen methods with names such as BCrlRTl53K return null strings, and twenty read-only
 * properties return null too, among them the Format texts, the filter names and descriptions, and
 * the message templates. Nothing here reads a resource manager or keeps state, so every call gives
 * the same null. A caller that uses any of these values as text or as a format string has to
 * handle null itself.
 */
namespace Sollenix.TrafInsp.Plugin.Properties
{
    /// <summary>
    /// Hidden resource table (obfuscated accessors; its .resx is absent): member names only, each returns null (no data, no decoder).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// This is the only member typed as a byte array. Like the rest it gives null, not an empty
        /// array, so a length check on its result needs a null check first.
        /// </summary>
        internal static byte[] AQTaWb2vk7() { return null; }
        internal static string BCrlRTl53K() { return null; }
        internal static string EXflVXAEU3() { return null; }
        internal static string F2tlAO3OsS() { return null; }
        internal static string L9Nl9dqrTn() { return null; }
        internal static string LTRafC6UgC() { return null; }
        internal static string PlJlWKauNU() { return null; }
        internal static string XxVlxlFKIX() { return null; }
        internal static string h0Vl0kHWl1() { return null; }
        internal static string nEilaJALjQ() { return null; }
        internal static string r4jlu7ntRC() { return null; }
        internal static string sH0l2bpHZg() { return null; }
        internal static string vY7azqdQyu() { return null; }
        internal static string wFPaHZfNMc() { return null; }
        /// <summary>
        /// The properties ending in Format carry no pattern, and each getter returns null on every
        /// read.
        /// </summary>
        internal static string ConfigStatusFormat { get { return null; } }
        internal static string DaysFormat { get { return null; } }
        internal static string EmptyStateText { get { return null; } }
        internal static string Filter1Descr { get { return null; } }
        internal static string Filter1Name { get { return null; } }
        internal static string Filter2Descr { get { return null; } }
        internal static string Filter2Name { get { return null; } }
        internal static string Filter3Descr { get { return null; } }
        internal static string Filter3Name { get { return null; } }
        internal static string Filter4Descr { get { return null; } }
        internal static string Filter4Name { get { return null; } }
        internal static string MsgActInitError { get { return null; } }
        internal static string MsgActStateTmpl { get { return null; } }
        internal static string MsgActStateTmplInactive { get { return null; } }
        internal static string NotActivatedText { get { return null; } }
        internal static string ProxyCredentialsFormat { get { return null; } }
        internal static string ProxyHostFormat { get { return null; } }
        internal static string SeparatorLine { get { return null; } }
        internal static string SubscriptionFormat { get { return null; } }
        internal static string UsersCountFormat { get { return null; } }
    }
}
