/*
 * Code-behind with no logic beyond building the XAML-declared controls.
 */
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
	public partial class StealthModeMiscellaneousSettingsBlockView : UserControl
	{
		public StealthModeMiscellaneousSettingsBlockView()
		{
			this.InitializeComponent();
		}
	}
}
