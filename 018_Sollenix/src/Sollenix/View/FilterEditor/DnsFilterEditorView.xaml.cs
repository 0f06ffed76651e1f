/*
 * Mirrors the other filter editor view but uses a different title resource and StringTable value.
 * The title is set in the constructor, and SetWindowBindings is called once on first Loaded.
 */
using System.Windows;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using App.Resources;

namespace Sollenix.View.FilterEditor
{
    using StringTable = global::App.Resources.StringTable;

    public class DnsFilterEditorView : FilterEditorView
    {
        #region Constructors

        public DnsFilterEditorView(
            IClientUserPreferencesFilterSubscriptionService clientUserPreferencesService,
            IClientPageViewTelemetryService clientPageViewTelemetryService)
            :
            base(clientUserPreferencesService, clientPageViewTelemetryService)
        {
            // The handler is attached here, but the actual binding is deferred until the window
            // has loaded.
            Loaded += OnWindowLoaded;
            Title = UI.Properties.Resources.FilterDnsEditorTitle;
        }

        #endregion

        #region Event handlers

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Detaching the handler first means a later Loaded event cannot repeat the
            // SetWindowBindings call.
            Loaded -= OnWindowLoaded;
            SetWindowBindings(StringTable.GetText895());
        }

        #endregion
    }
}
