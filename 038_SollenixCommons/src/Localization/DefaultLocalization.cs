namespace Sollenix.Commons.Localization
{
    /// <summary>
    /// The language the UI falls back to when the platform language has no UI code: English, the
    /// default locale of Sollenix.Commons.Culture.Localization.
    /// </summary>
    public static class DefaultLocalization
    {
        public const string LANGUAGE_CODE = "en";
    }
}
