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
        /// The labels of the support report's state file, the extension of its log copies and the template of its
        /// additional-settings file ({0}: additional settings, {1}: tasks, {2}: drivers), written from their names.
        /// </summary>
        public const string STATE_FILE_OS_VERISON = "OS version: ";
        public const string STATE_FILE_DOT_NET = ".NET version: ";
        public const string STATE_FILE_APP_ID = "Application ID: ";
        public const string STATE_FILE_LANGUAGE = "Language: ";
        public const string STATE_FILE_VERSION = "Version: ";
        public const string STATE_FILE_CORE_VERSIONS = "Core versions: ";
        public const string STATE_FILE_MAIN_SETTINGS = "Main settings: ";
        public const string STATE_FILE_ADVANCED_SETTINGS = "Advanced settings: ";
        public const string LOG_FILE_EXTENSION = ".log";
        public const string ADDITIONAL_SETTINGS_STRINGS_TEMPLATE = "Additional settings:\r\n{0}\r\nTasks:\r\n{1}\r\nDrivers:\r\n{2}\r\n";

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
