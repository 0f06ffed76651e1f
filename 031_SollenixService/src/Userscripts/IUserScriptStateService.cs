using System.Collections.Generic;
using Sollenix.Global.Model.Userscripts;
using CoreUserscriptMeta = Sollenix.Core.Api.Userscripts.UserscriptMeta;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// Userscript state service.
    /// </summary>
    public interface IUserScriptStateService
    {
        /// <summary>
        /// Gets userscripts
        /// </summary>
        List<UserscriptInfo> Userscripts { get; }

        /// <summary>
        /// Gets meta information about userscript based on source or path.
        /// </summary>
        /// <param name="path">URL or file path.</param>
        /// <param name="userscriptSource">Userscript source.</param>
        /// <param name="downloadResource">Pass true if want to download resources, false otherwise.</param>
        /// <returns>Userscript meta.</returns>
        UserscriptMeta GetUserscriptMeta(string path, string userscriptSource, bool downloadResource);

        /// <summary>
        /// Gets core userscript meta.
        /// </summary>
        /// <param name="userscriptMeta">Userscript meta.</param>
        /// <returns>Core userscript meta.</returns>
        CoreUserscriptMeta GetCoreUserscriptMeta(UserscriptMeta userscriptMeta);

        /// <summary>
        /// Gets additional information about userscript.
        /// </summary>
        /// <param name="userscriptName">Userscript name.</param>
        /// <returns>GmProperties.</returns>
        string GetUserscriptGmProperties(string userscriptName);

        /// <summary>
        /// Gets userscript content.
        /// </summary>
        /// <param name="name">Userscript name.</param>
        /// <param name="thrownIfNotExist">Userscript name.</param>
        /// <returns>Userscript content.</returns>
        string GetUserscriptContent(string name, bool thrownIfNotExist = true);

        /// <summary>
        /// Gets userscript info.
        /// </summary>
        /// <param name="includeContent">Userscript info.</param>
        /// <returns>Userscript info</returns>
        List<UserscriptBaseInfo> GetUserscriptBaseInfoList(bool includeContent = false);
    }
}
