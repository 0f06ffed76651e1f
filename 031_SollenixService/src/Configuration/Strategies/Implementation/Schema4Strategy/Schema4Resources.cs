namespace Sollenix.Service.Configuration.Strategies.Implementation.Schema4Strategy
{
    // Names the schema-4 link's generator and parser read and the first commit does not hold.

    /// <summary>
    /// The schema-4 link's version: the settings schema 4.
    /// </summary>
    internal static class SchemaVersions
    {
        internal const string Schema4 = SettingsSchema.V4;
    }

    /// <summary>
    /// The messages of a failed schema-4 import, written from their names.
    /// </summary>
    internal static class ServiceExceptionMessages
    {
        internal const string IMPORT_SETTINGS_ERROR = "Failed to import the settings";
        internal const string PARSING_SETTINGS_URL_CUSTOM_EXTENSION_FILTERS_ERROR = "Failed to parse the custom extensions of the settings URL";
        internal const string PARSING_SETTINGS_URL_REGULAR_FILTERS_ERROR = "Failed to parse the regular filters of the settings URL";
        internal const string PARSING_SETTINGS_URL_CUSTOM_FILTERS_ERROR = "Failed to parse the custom filters of the settings URL";
    }

    /// <summary>
    /// The custom filter list input's placeholder comment, which the parser skips; written from its name.
    /// </summary>
    internal static class RegularExpressions
    {
        internal const string ENTER_MULTIPLE_FILTER_LISTS_COMMENT = "Enter multiple filter lists";
    }

    /// <summary>
    /// The driver-type values of the link besides "ndis", written from their names.
    /// </summary>
    internal static class Strings
    {
        internal const string Default = "default";
        internal const string None = "none";
    }
}
