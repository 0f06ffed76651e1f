/*
 * User control for the general settings page; its constructor only loads its XAML layout.
 */
using Sollenix.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Sollenix.View
{
	/// <summary>
	/// Interaction logic for SettingsGeneralView.xaml
	/// </summary>
	public partial class SettingsGeneralView : UserControl
	{
		public SettingsGeneralView()
		{
			InitializeComponent();
		}
	}
}
