using System;
using System.Windows;
using System.Windows.Data;
using Sollenix.UI.Service;
using Sollenix.ViewModel;

namespace Sollenix.View.FilterEditor
{
    /// <summary>
    /// The filter and rules editor window the ad-blocking and DNS editors derive from (no file of the
    /// first commit holds it; written from those subclasses and the preferences they name).
    /// </summary>
    public partial class FilterEditorView
    {
        private readonly IClientUserPreferencesFilterSubscriptionService m_ClientUserPreferencesService;
        private readonly IClientPageViewTelemetryService m_ClientPageViewTelemetryService;

        protected FilterEditorView(
            IClientUserPreferencesFilterSubscriptionService clientUserPreferencesService,
            IClientPageViewTelemetryService clientPageViewTelemetryService)
        {
            m_ClientUserPreferencesService = clientUserPreferencesService;
            m_ClientPageViewTelemetryService = clientPageViewTelemetryService;
            InitializeComponent();
        }

        /// <summary>
        /// Binds the window's place, size and state to the user preferences stored under the key
        /// (the preferences service's "FilterEditor..." and "DnsFilterEditor..." properties), and
        /// reports the page view.
        /// </summary>
        protected void SetWindowBindings(string preferencesKey)
        {
            BindToPreference(TopProperty, preferencesKey + "WindowTop");
            BindToPreference(LeftProperty, preferencesKey + "WindowLeft");
            BindToPreference(HeightProperty, preferencesKey + "WindowHeight");
            BindToPreference(WidthProperty, preferencesKey + "WindowWidth");
            BindToPreference(WindowStateProperty, preferencesKey + "WindowState");
            m_ClientPageViewTelemetryService?.SendTelemetryPageViewEvent(Title);
        }

        /// <summary>
        /// Disposes the view model once the window is gone.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            (DataContext as ViewModelBase)?.Dispose();
        }

        private void BindToPreference(DependencyProperty property, string preferenceName)
        {
            SetBinding(property, new Binding(preferenceName) { Source = m_ClientUserPreferencesService, Mode = BindingMode.TwoWay });
        }
    }
}
