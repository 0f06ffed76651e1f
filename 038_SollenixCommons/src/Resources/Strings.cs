namespace Sollenix.Commons.Resources
{
    /// <summary>
    /// Texts of the Commons library that its files read from a Strings resource the first commit does not
    /// hold; only the members its callers use, in plain form.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// {0}: the model type, {1}: the exception.
        /// </summary>
        public const string NULLABLE_PROPERTIES_INITIALIZER_HELPER_OBJECT_INTERNAL_ERRROR = "Cannot prepare the nullable properties of {0}: {1}";

        public const string NULLABLE_PROPERTIES_INITIALIZER_HELPER_UNEXPECTED_ARRAY_TYPE = "The array property has no element type";

        /// <summary>
        /// The state an enabled browser extension's manifest gives.
        /// </summary>
        public const string EnabledState = "enabled";

        /// <summary>
        /// The developer-config key that turns trace logging on.
        /// </summary>
        public const string DevEnableTraceConfigKey = DeveloperConfigUtils.USE_TRACE_LEVEL;

        /// <summary>
        /// Query parts and values of the links Settings.Urls builds (written from their names and
        /// the order Urls joins them in).
        /// </summary>
        public const string Change = "&channel=";

        public const string AmpVersion = "&version=";

        public const string Authorize = "authorize";

        public const string Register = "register";

        public const string QuestionType = "?type=";

        public const string AmpProvider = "&provider=";

        public const string QuestionCode = "?code=";

        public const string QuestionUserID = "?userID=";
    }
}
