using System.Windows;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Stored window layout and search text for the filter editor and DNS filter editor.
    /// </summary>
    public interface IClientUserPreferencesFilterSubscriptionService
    {
        /// <summary>
        /// Gets or sets filter subscription search text.
        /// </summary>
        string FilterSubscriptionSearchText { get; set; }

        /// <summary>
        /// Gets or sets dns-filter search text.
        /// </summary>
        string DnsFilterSubscriptionSearchText { get; set; }

        /// <summary>
        /// Gets or sets the filter editor window top value.
        /// </summary>
        double FilterEditorWindowTop { get; set; }

        /// <summary>
        /// Gets or sets the filter editor window left value.
        /// </summary>
        double FilterEditorWindowLeft { get; set; }

        /// <summary>
        /// Gets or sets the filter editor window height value.
        /// </summary>
        double FilterEditorWindowHeight { get; set; }

        /// <summary>
        /// Gets or sets the filter editor window width value.
        /// </summary>
        double FilterEditorWindowWidth { get; set; }

        /// <summary>
        /// Gets or sets the filter editor window state.
        /// </summary>
        WindowState FilterEditorWindowState { get; set; }
        /// <summary>
        /// Normalizes the stored window states.
        /// </summary>
        void SetNormalWindowStates();

        /// <summary>
        /// Gets or sets the dns-filter window top value.
        /// </summary>
        double DnsFilterEditorWindowTop { get; set; }

        /// <summary>
        /// Gets or sets the dns-filter editor window left value.
        /// </summary>
        double DnsFilterEditorWindowLeft { get; set; }

        /// <summary>
        /// Gets or sets the dns-filter editor window height value.
        /// </summary>
        double DnsFilterEditorWindowHeight { get; set; }

        /// <summary>
        /// Gets or sets the dns-filter editor window width value.
        /// </summary>
        double DnsFilterEditorWindowWidth { get; set; }

        /// <summary>
        /// Gets or sets the dns-filter editor window state.
        /// </summary>
        WindowState DnsFilterEditorWindowState { get; set; }
    }
}
