using System.Collections.Generic;
using Sollenix.Commons.Model.Settings;
using Sollenix.Global.Model.Userscripts;

namespace Sollenix.Service.Settings.SettingsTransfer
{
    /// <summary>
    /// Note: implementations of this interface are being created every time when settings is upgraded on runtime,
    /// so be careful with storing any state inside of implementation.
    /// </summary>
    public interface ISettingsImportService
    {
        /// <summary>
        /// General import method used to import settings from specified file into this application instance.
        /// </summary>
        /// <param name="importPath">Path to settings file in json format</param>
        /// <param name="isUpgrade">Determines whether the import is performed when the application is upgraded or started</param>
        /// <param name="onCreate">Determines whether the import is performed on create the application db</param>
        /// <returns>Name of the current configuration in case of a failed upgrade</returns>
        string Import(string importPath, bool isUpgrade, bool onCreate = false);

        /// <summary>
        /// Import method for importing settings from url (e.g. sollenix-proto://some_kind_of_url)
        /// </summary>
        /// <param name="settingsUrl">Settings url (e.g. sollenix-proto://some_kind_of_url or https://chrome.google.com/webstore/detail/...)</param>
        /// <exception cref="SettingsUrlNotSupportedException"></exception>
        void Import(string settingsUrl);

        /// <summary>
        /// Method extracts EntireConfiguration and returns it.
        /// </summary>
        /// <param name="settingsUrl">Settings url (e.g. sollenix-proto://some_kind_of_url or https://chrome.google.com/webstore/detail/...)</param>
        /// <returns>EntireConfiguration</returns>
        EntireConfiguration GetEntireConfiguration(string settingsUrl);

        /// <summary>
        /// Method for importing default userscripts (located at "Resources\Userscripts") to the database
        /// </summary>
        /// <param name="importPath">Path to settings file</param>
        void ImportDefaultUserscripts(string importPath);

        /// <summary>
        /// Method returns non default userscripts.
        /// Use only while import before upgrade
        /// </summary>
        /// <returns>List of not default userscripts</returns>
        List<UserscriptInfo> GetNonDefaultUserscripts();
    }
}
