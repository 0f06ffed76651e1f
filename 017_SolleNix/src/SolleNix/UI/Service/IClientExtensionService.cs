using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Sollenix.Global.Model.Userscripts;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Manages userscript and style extensions and exposes them as an observable list for binding.
    /// </summary>
    public interface IClientExtensionService : INotifyPropertyChanged, ISciterInitReloadable
    {
        /// <summary>
        /// Gets the extension metadata by file path
        /// </summary>
        /// <param name="path">Extension path</param>
        /// <returns>Extension meta</returns>
        UserscriptMeta GetUserscriptMeta(string path);

        /// <summary>
        /// Gets the extension metadata by file content
        /// </summary>
        /// <param name="content">File content</param>
        /// <param name="downloadResources">Whether we need to download resources or not</param>
        /// <param name="path">Extension path (required if we download resources)</param>
        /// <returns>Extension meta</returns>
        UserscriptMeta GetUserscriptMetaFromContent(string content, bool downloadResources = false, string path = null);

        /// <summary>
        /// Installs the extension from extension meta
        /// </summary>
        /// <param name="extensionMeta">Extension meta</param>
        void InstallExtensionFromMeta(UserscriptMeta extensionMeta);

        /// <summary>
        /// List of extensions
        /// </summary>
        ObservableCollection<ExtensionUI> Extensions { get; }

        /// <summary>
        /// Removes the selected extension
        /// </summary>
        /// <param name="extension">Extension to remove</param>
        void RemoveExtension(ExtensionUI extension);

        /// <summary>
        /// Reinstalls the selected extension
        /// </summary>
        /// <param name="extension">Extension to reinstall</param>
        void ReinstallExtension(ExtensionUI extension);

        /// <summary>
        /// Resets the extensions to defaults
        /// </summary>
        void ResetExtensionsToDefaults();

        /// <summary>
        /// Check for extension updates
        /// </summary>
        /// <returns>Updated extensions</returns>
        List<UserscriptInfo> CheckForExtensionsUpdates();

        /// <summary>
        /// Whether update task is enabled or not
        /// </summary>
        bool IsUpdateInProcess { get; }

        /// <summary>
        /// Updated extensions
        /// </summary>
        List<Sollenix.Service.Models.Model.Update.UpdateResult<UserscriptInfo>> UpdateExtensions();

        /// <summary>
        /// Gets the extensions metadata
        /// </summary>
        List<UserscriptBaseInfo> GetExtensions();

        /// <summary>
        /// Updates extension code
        /// </summary>
        /// <param name="extensionName">Extension name</param>
        /// <param name="newContent">New code</param>
        void UpdateExtensionCode(string extensionName, string newContent);

        /// <summary>
        /// Gets the extension code
        /// </summary>
        /// <param name="extensionName">Extension name</param>
        /// <param name="thrownIfNotExist">Whether we need to throw exception if extension does not exist or not</param>
        string GetExtensionCode(string extensionName, bool thrownIfNotExist = true);

        /// <summary>
        /// Updates extension gm properties
        /// </summary>
        /// <param name="extensionName">Extension name</param>
        /// <param name="sGmProperties">GM managed properties</param>
        void UpdateExtensionGmProperties(string extensionName, string sGmProperties);

        /// <summary>
        /// Gets the extensions gm properties
        /// </summary>
        /// <param name="extensionName">Extension name</param>
        string GetExtensionGmProperties(string extensionName);

        
        /// <summary>
        /// Source for default extension creation
        /// </summary>
        ExtensionUI LegacyAssistantExtension { get; }

        /// <summary>
        /// Creates extension with selected type. Script if flag isStyle is false, Style, otherwise.
        /// </summary>
        ExtensionUI CreateDefaultExtension(bool isStyle);

        /// <summary>
        /// Retrieves source for creating new extension. Script if flag isStyle is false, Style, otherwise.
        /// </summary>
        string GetDefaultExtensionSource(bool isStyle);

        /// <summary>
        /// Gets not default extension and not VisualEditorFilters.
        /// It needs to display in Stealth Mode.
        /// </summary>
        List<UserscriptInfo> GetNonDefaultExtensions();
    }
}
