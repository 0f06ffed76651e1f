/*
 * Code-behind for a dialog control whose button click hides the button and reveals the network
 * settings panel in its place.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sollenix.View.Dialogs
{
	/// <summary>
	/// Interaction logic for NetworkSettingsDialogView.xaml
	/// </summary>
	public partial class NetworkSettingsDialogView : UserControl
	{
		public NetworkSettingsDialogView()
		{
			InitializeComponent();
		}

		private void ButtonChangeNetworkSettings_Click(object sender, RoutedEventArgs e)
		{
			// Collapsed, unlike Hidden, gives up the button's layout space, so the revealed panel
			// can take it.
			ButtonChangeNetworkSettings.Visibility = Visibility.Collapsed;
			NetworkSettingsPanel.Visibility = Visibility.Visible;
		}
	}
}
