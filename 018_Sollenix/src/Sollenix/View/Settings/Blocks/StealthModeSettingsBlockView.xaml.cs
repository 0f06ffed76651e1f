/*
 * Its constructor only builds the controls declared in the paired XAML.
 */
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
	public partial class StealthModeSettingsBlockView : UserControl
	{
		public StealthModeSettingsBlockView()
		{
			this.InitializeComponent();
		}
	}
}
