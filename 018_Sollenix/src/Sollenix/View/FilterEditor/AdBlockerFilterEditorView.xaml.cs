/*
 * Sets this filter editor window's title when it is constructed, then once it first loads passes a
 * StringTable value to the base class's SetWindowBindings. Construction and binding are split
 * across two steps.
 */
using System.Windows;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using App.Resources;

namespace Sollenix.View.FilterEditor
{
    using StringTable = global::App.Resources.StringTable;

    public class AdBlockerFilterEditorView : FilterEditorView
    {
        #region Constructors

        public AdBlockerFilterEditorView(
            IClientUserPreferencesFilterSubscriptionService clientUserPreferencesService,
            IClientPageViewTelemetryService clientPageViewTelemetryService)
            :
            base(clientUserPreferencesService, clientPageViewTelemetryService)
        {
            // Binding waits for the Loaded event, so it runs after both this constructor and the
            // base constructor have finished.
            Loaded += OnWindowLoaded;
            Title = UI.Properties.Resources.FilterEditorTitle;
        }

        #endregion

        #region Event handlers

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing before binding makes SetWindowBindings run only once, even if Loaded
            // fires again.
            Loaded -= OnWindowLoaded;
            SetWindowBindings(StringTable.GetString9());
        }

        #endregion
    }
}
