namespace Sollenix.Core.Userscripts
{
    using Sollenix.Core.Api.Userscripts;
    /// <summary>
    /// UserscriptParser
    /// </summary>
    public interface IUserscriptParser
    {
        /// <summary>
        /// DownloadUserscriptSource
        /// </summary>
        /// <param name="userscriptPath"></param>
        /// <returns></returns>
        string DownloadUserscriptSource(string userscriptPath);

        /// <summary>
        /// ParseUserscriptMeta
        /// </summary>
        /// <param name="userscriptPath"></param>
        /// <param name="userscriptSource"></param>
        /// <param name="downloadResources"></param>
        /// <param name="oldUserscriptMetaJson"></param>
        /// <returns></returns>
        UserscriptMeta ParseUserscriptMeta(string userscriptPath, string userscriptSource, bool downloadResources, string oldUserscriptMetaJson = null);

        /// <summary>
        /// Check update of script
        /// </summary>
        /// <param name="version">Script version</param>
        /// <param name="updateUrl">Script update url</param>
        /// <returns>True if script is updatable, else false</returns>
        bool IsUpdateAvailable(string version, string updateUrl);

        /// <summary>
        /// Saves userscript to the specified directory
        /// </summary>
        /// <param name="directory">Directory to save userscript in</param>
        /// <param name="userscriptMeta">Userscript metadata</param>
        /// <param name="userscriptSource">Script source</param>
        void SaveUserscript(string directory, UserscriptMeta userscriptMeta, string userscriptSource);
    }
}
