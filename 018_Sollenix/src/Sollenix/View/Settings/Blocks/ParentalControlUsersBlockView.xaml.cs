/*
 * Constructs the block view by loading its XAML-defined controls, nothing more.
 */
using System.Windows.Controls;

namespace Sollenix.View.Settings.Blocks
{
	public partial class ParentalControlUsersBlockView : UserControl
	{
		public ParentalControlUsersBlockView()
		{
			this.InitializeComponent();
		}
	}
}
