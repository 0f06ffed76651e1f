namespace Sollenix.View.Settings
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The stealth view
	/// </summary>
	public partial class StealthModeSettingsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Sollenix.View.Settings.StealthModeSettingsView" /> class.
		/// </summary>
		public StealthModeSettingsView()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Loaded may fire again after the page is removed and re-added to the visual tree.
		/// </summary>
		private void StealthView_OnLoaded(object sender, RoutedEventArgs e)
		{
			UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
		}
	}
}
