using System;
using System.Diagnostics;
using System.Reflection;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.App
{
    /// <summary>
    /// Application utilities class
    /// </summary>
    public static class ApplicationUtils
    {
        /// <summary>
        /// Cached value of the application version.
        /// </summary>
        private static string m_ProductVersion;

        /// <summary>
        /// Gets the application product version
        /// </summary>
        public static string ProductVersion
        {
            // Cached lazily on first read. A null product version is never cached, so the file
            // lookup then repeats on every read.
            get { return m_ProductVersion ?? (m_ProductVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion); }
        }

        /// <summary>
        /// Cached value of the application name.
        /// </summary>
        private static string m_ProductName;

        /// <summary>
        /// Gets the application product name
        /// </summary>
        public static string ProductName
        {
            get { return m_ProductName ?? (m_ProductName = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName); }
        }

        /// <summary>
        /// Helper method for getting current application version
        /// </summary>
        /// <returns>Application version</returns>
        public static string GetApplicationVersion()
        {
            // Unlike the properties above, this reads FileVersion instead of ProductVersion and is
            // not cached. It never throws: any failure is logged and an empty string is returned.
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                return fileVersionInfo.FileVersion;
            }
            catch (Exception ex)
            {
                Logger.Warn("Error on get application version: {0}.", ex);
            }
            return string.Empty;
        }
    }
}
