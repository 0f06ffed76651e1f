using System.Windows.Controls;

namespace Sollenix.View
{
    /// <summary>
    /// Interaction logic for BrowsersSettingsView.xaml
    /// </summary>
    public partial class BrowsersSettingsView : UserControl
	{
		public BrowsersSettingsView()
		{
			// InitializeComponent loads the XAML, which also names the root element "root".
			this.InitializeComponent();
		}
	}
}
