/*
 * Settings view whose load handler passes itself and the sender to ControlEventRelay, then has a
 * BrowsersSettingsViewModel data context update its manifest.
 */
using System.Windows;
using System.Windows.Controls;
using Sollenix.ViewModel.Settings;

namespace Sollenix.View.Settings
{
    public partial class BrowsersSettingsView : UserControl
    {
        public BrowsersSettingsView()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, RoutedEventArgs routedEventArgs)
        {
            UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);

            // Any other DataContext, or none, gives null here, so the manifest update is skipped.
            var viewModel = DataContext as BrowsersSettingsViewModel;
            viewModel?.UpdateManifest();
        }
    }
}
