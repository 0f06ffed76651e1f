namespace Sollenix.UninstallUtility.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager m_ResourceManager;

        internal static ResourceManager ResourceManager =>
            m_ResourceManager ?? (m_ResourceManager = new ResourceManager("Sollenix.UninstallUtility.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        internal static string AdvancedUninstallWarningTitle => ResourceManager.GetString("AdvancedUninstallWarningTitle", Culture);

        internal static string RebootRecommendationTitle => ResourceManager.GetString("RebootRecommendationTitle", Culture);
    }
}
