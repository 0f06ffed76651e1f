/*
 * Reads and writes appSettings entries of the executable's configuration file through one
 * Configuration object, which the three methods open on first use and then share. Reads refresh
 * the appSettings section first. WriteValue saves only modified sections and refreshes afterwards.
 */
using System.Configuration;

namespace Sollenix.Commons
{
    public static class ConfigurationUtils
    {
        private static Configuration m_Configuration;

        public static bool IsContainsKey(string key)
        {
            ConfigurationManager.RefreshSection("appSettings");
            if (m_Configuration == null)
            {
                m_Configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            // True only when the key exists, even if its value is empty.
            return m_Configuration.AppSettings.Settings[key] != null;
        }

        public static string ReadValue(string key)
        {
            ConfigurationManager.RefreshSection("appSettings");
            if (m_Configuration == null)
            {
                m_Configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            if (m_Configuration.AppSettings.Settings[key] != null)
            {
                return m_Configuration.AppSettings.Settings[key].Value;
            }
            // A missing key yields null rather than an empty string.
            return null;
        }

        public static void WriteValue(string key, string value)
        {
            if (m_Configuration == null)
            {
                m_Configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            if (m_Configuration.AppSettings.Settings[key] == null)
            {
                // A missing key is first added with an empty value, so the assignment below always
                // finds an entry.
                m_Configuration.AppSettings.Settings.Add(key, string.Empty);
            }

            m_Configuration.AppSettings.Settings[key].Value = value;
            m_Configuration.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
