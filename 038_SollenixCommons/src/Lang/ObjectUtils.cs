namespace Sollenix.Commons.Lang
{
    /// <summary>
    /// Object helpers in extension form, as the domain state's reports call them.
    /// </summary>
    public static class ObjectUtils
    {
        /// <summary>
        /// The object's text, or an empty string for null.
        /// </summary>
        public static string SafeToString(this object obj)
        {
            return obj == null ? string.Empty : obj.ToString();
        }
    }
}
