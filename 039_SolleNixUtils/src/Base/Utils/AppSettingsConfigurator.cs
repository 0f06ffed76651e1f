namespace SolleNix.Utils.Base.Utils
{
    using System.Configuration;

    /// <summary>
    /// Where the running program's application settings (its exe configuration file) are kept.
    /// </summary>
    public static class AppSettingsConfigurator
    {
        public static string GetSettingsPath() => ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
    }
}
