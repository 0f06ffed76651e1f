/*
 * Code-behind for a XAML user control whose constructor only loads its paired markup.
 */
namespace Sollenix.View.Settings.Blocks
{
	using System.Windows.Controls;

	public partial class ProxySettingsBlockView : UserControl
	{
		public ProxySettingsBlockView()
		{
			InitializeComponent();
		}
	}
}
