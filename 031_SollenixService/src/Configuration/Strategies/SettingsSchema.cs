namespace Sollenix.Service.Configuration.Strategies
{
    /// <summary>
    /// Versions of the settings-link schema; V4 is the latest, the fallback for links that name none.
    /// A local settings file is read as version 3 (SettingsUrlFactory).
    /// </summary>
    public static class SettingsSchema
    {
        public const string V2 = "2";

        public const string V3 = "3";

        public const string V4 = "4";
    }
}
