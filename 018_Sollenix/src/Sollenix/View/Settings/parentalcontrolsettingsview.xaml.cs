/*
 * On load, it relays the sender to its grandparent control through ControlEventRelay.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Settings
{
    public partial class ParentalControlSettingsView : UserControl
    {
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
        }
    }
}
