using System.Collections.Generic;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Models.Model.Update;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// UserScriptService interface
    /// </summary>
    public interface IUserscriptService
    {
        /// <summary>
        /// Installs userscripts from the given meta list and returns the resulting infos.
        /// </summary>
        List<UserscriptInfo> InstallUserscriptsFromMeta(List<UserscriptMeta> importedUserscriptsMeta);

        /// <summary>
        /// Uninstalls the userscripts with the given names.
        /// </summary>
        void Uninstall(List<string> name);

        /// <summary>
        /// Reinstalls the named userscript and returns its info.
        /// </summary>
        UserscriptInfo Reinstall(string name);

        /// <summary>
        /// Replaces the named userscript's content and returns its info.
        /// </summary>
        UserscriptInfo UpdateUserscriptContent(string name, string content);

        /// <summary>
        /// Stores the serialized GM properties for the named userscript.
        /// </summary>
        void UpdateUserscriptGmProperties(string name, string sGmProperties);

        /// <summary>
        /// Enables or disables the named userscript.
        /// </summary>
        void SetUserscriptStatus(string name, bool enabled);

        /// <summary>
        /// Checks for userscripts updates.
        /// </summary>
        /// <returns>List of updated userscripts.</returns>
        List<UserscriptInfo> CheckForUserscriptsUpdates();

        /// <summary>
        /// Updates userscripts.
        /// </summary>
        /// <param name="forced">Pass true to apply fore update.</param>
        /// <returns>List of userscripts and their updates status</returns>
        List<UpdateResult<UserscriptInfo>> UpdateUserscripts(bool forced);
    }
}
