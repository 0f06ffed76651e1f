using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Settings
{
    public partial class DnsSettingsView : UserControl
    {
        public DnsSettingsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards this view and sender to ControlEventRelay; nothing else runs on load.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs routedEventArgs)
        {
            UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
        }
    }
}
