using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Settings
{
    public partial class VpnPromoSettingsView : UserControl
    {
        public VpnPromoSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes both this view and the event sender on to ControlEventRelay, which raises Loaded on the page host.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs routedEventArgs)
        {
            UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
        }
    }
}
