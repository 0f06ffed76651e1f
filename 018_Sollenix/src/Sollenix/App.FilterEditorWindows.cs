using System.Windows;
using Sollenix.UI.Service;
using Sollenix.View.FilterEditor;
using Sollenix.ViewModel.FilterEditor;
using TinyIoC;

namespace Sollenix
{
    public partial class App
    {
        /// <summary>
        /// Opens the DNS or the ad-blocking filter editor window with the filter selected (the window
        /// already open is brought to the front and selects it). The editors' view models and the
        /// windows service find the open window through <see cref="AdBlockerFilterEditorView"/> and
        /// <see cref="DnsFilterEditorView"/>.
        /// </summary>
        public static void ShowRulesEditor(int filterId, bool isDns)
        {
            Current.Dispatcher.Invoke(() =>
            {
                var existingEditor = isDns ? DnsFilterEditorView : AdBlockerFilterEditorView;
                if (existingEditor != null)
                {
                    (existingEditor.DataContext as FilterEditorViewModel)?.SelectFilter(filterId);
                    existingEditor.Activate();
                    return;
                }

                var preferencesService = IoC.Resolve<IClientUserPreferencesFilterSubscriptionService>();
                var telemetryService = IoC.Resolve<IClientPageViewTelemetryService>();
                var selectedFilter = new NamedParameterOverloads { { "selectedFilterId", filterId } };
                Window editor = isDns
                    ? new DnsFilterEditorView(preferencesService, telemetryService) { DataContext = IoC.Resolve<DnsFilterEditorViewModel>(selectedFilter) }
                    : (Window)new AdBlockerFilterEditorView(preferencesService, telemetryService) { DataContext = IoC.Resolve<AdblockerFilterEditorViewModel>(selectedFilter) };
                editor.Show();
            });
        }
    }
}
