namespace SolleNix.Sciter
{
    /// <summary>
    /// The message texts ExtensionsSettingsService formats. The first commit holds no data for
    /// them (no StringResources resource), so each text is its key, as in <see cref="Strings"/>.
    /// </summary>
    internal static class StringResources
    {
        public static string InvalidExtension => nameof(InvalidExtension);
    }
}
