using Sollenix.Core.Api.Userscripts;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// Userscript parser service. It's used for storing temporary parsing information about installed userscripts e.g. url for update.
    /// </summary>
    public interface IUserscriptParserService
    {
        /// <summary>
        /// Gets userscript source by url or userscript path.
        /// </summary>
        string DownloadUserscriptSource(string userscriptPath);

        /// <summary>
        /// Gets userscript meta.
        /// </summary>
        /// <param name="userscriptPath">Userscript path.</param>
        /// <param name="userscriptSource">Userscript source.</param>
        /// <param name="downloadResources">Pass true to download resources.</param>
        /// <returns>Userscript meta.</returns>
        UserscriptMeta ParseUserscriptMeta(string userscriptPath, string userscriptSource, bool downloadResources);

        /// <summary>
        /// Check userscript update.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="updateUrl"></param>
        /// <returns>Returns true if update available, otherwise false.</returns>
        bool IsUpdateAvailable(string version, string updateUrl);

        /// <summary>
        /// Saves userscript to database or filesystem.
        /// </summary>
        /// <param name="directory">Path to save userscript</param>
        /// <param name="userscriptMeta">Userscript meta</param>
        /// <param name="userscriptSource">Userscript source</param>
        void SaveUserscript(string directory, UserscriptMeta userscriptMeta, string userscriptSource);
    }
}
