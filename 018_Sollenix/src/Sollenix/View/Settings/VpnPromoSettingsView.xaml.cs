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
        /// Passes both this view and the event sender on to the shared event binder.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs routedEventArgs)
        {
            EventRouting.EventBinder.ForwardEvent(this, sender);
        }
    }
}
