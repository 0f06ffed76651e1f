namespace Sollenix.View.Settings
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The ad blocker view
	/// </summary>
	public partial class AdBlockerSettingsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Sollenix.View.Settings.AdBlockerSettingsView"/> class.
		/// </summary>
		public AdBlockerSettingsView()
		{
			// Also wires the Loaded handler declared in the XAML; without it the handler never
			// runs.
			InitializeComponent();
		}
		
		/// <summary>
		/// Can run again whenever the page leaves and re-enters the visual tree.
		/// </summary>
		private void AdBlockerSettingsView_OnLoaded(object sender, RoutedEventArgs e)
		{
			UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
		}
	}
}
