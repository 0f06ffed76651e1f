namespace SolleNix.Utils.Consts
{
    /// <summary>
    /// Format strings shared by the UI models.
    /// </summary>
    public static class StringConstants
    {
        /// <summary>
        /// DateTime.ToString format: the current culture's short date pattern.
        /// </summary>
        public const string SHORT_DATE_CULTURE = "d";

        /// <summary>
        /// DateTime.ToString format: the current culture's long time pattern.
        /// </summary>
        public const string LONG_TIME_CULTURE = "T";
    }
}
