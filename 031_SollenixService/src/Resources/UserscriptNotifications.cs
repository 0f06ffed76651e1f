namespace SuppressAds.Resources.Userscripts
{
    /// <summary>
    /// Userscript notices UserscriptService reads by name from a resource the first commit does not hold;
    /// written in plain form from the names.
    /// </summary>
    internal static class UserscriptNotifications
    {
        internal const string error_no_internet_connection = "No internet connection";
        internal const string exception_invalid_char_in_path = "The userscript path holds invalid characters";
        internal const string exception_invalid_userscripts_url_or_path = "Invalid userscript url or path";
    }
}
