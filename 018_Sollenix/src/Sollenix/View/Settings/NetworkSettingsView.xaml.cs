/*
 * Settings view whose load handler logs that the view loaded, then passes itself and the sender to
 * ControlEventRelay.
 */
using System.Windows;
using System.Windows.Controls;
using SolleNix.Utils.Logging;

namespace Sollenix.View.Settings
{
    public partial class NetworkSettingsView : UserControl
    {
        public NetworkSettingsView()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, RoutedEventArgs routedEventArgs)
        {
            // Logging runs before the relay, so the entry is written even if the relay call
            // throws.
            Logger.Info("{0} loaded.", this);
            UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
        }
    }
}
