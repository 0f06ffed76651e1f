using System;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Model;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Service for working with UI windows on the client
    /// </summary>
    public interface IClientUiWindowsService : IDisposable
    {
        /// <summary>
        /// Shows filtering log window
        /// </summary>
        void ShowFilteringLog();

        /// <summary>
        /// Shows Filter Editor
        /// </summary>
        /// <param name="filterSubscriptionType">Type of opened Filter Editor</param>
        void ShowFilterEditor(FilterSubscriptionType filterSubscriptionType);

        /// <summary>
        /// Shows Filter Editor with determinated filter. Imports the rules from filter and shows it
        /// </summary>
        /// <param name="filterId">Id of selected filter</param>
        /// <param name="filterSubscriptionType">Type of opened Filter Editor</param>
        void ShowFilterEditorById(int filterId, FilterSubscriptionType filterSubscriptionType);

        /// <summary>
        /// Hides main SolleNix window
        /// </summary>
        void HideMainWindow();

        /// <summary>
        /// Shows gm storage editor window
        /// </summary>
        void OpenGmStorageEditor(ExtensionUI extension);

        /// <summary>
        /// Opens the code editor for this extension.
        /// </summary>
        void OpenExtensionCodeEditor(ExtensionUI extension);

        /// <summary>
        /// Opens adding filter dialog window.
        /// </summary>
        /// <param name="filterSubscriptionMetaSet">Meta information about filter to display on dialog</param>
        void OpenAddingFilterDialog(FilterSubscriptionMetaSet filterSubscriptionMetaSet);
    }
}
