/*
 * Code-behind whose constructor only builds the layout declared in its XAML.
 */
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
	public partial class ParentalControlSettingsBlockView : UserControl
	{
		public ParentalControlSettingsBlockView()
		{
			this.InitializeComponent();
		}
	}
}
