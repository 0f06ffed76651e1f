/*
 * Code-behind for the network settings panel, which only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Sollenix.View
{
	public partial class NetworkSettingsView : UserControl
	{
		/// <summary>
		/// NetworkSettingsView constructor
		/// </summary>
		public NetworkSettingsView()
		{
			InitializeComponent();
		}
	}
}
