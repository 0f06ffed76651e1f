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
        /// Forwards this view and sender to the shared loader; nothing else runs on load.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs routedEventArgs)
        {
            global::App.UiLoading.UiThreadLoader.LoadOnUiThread(this, sender);
        }
    }
}
