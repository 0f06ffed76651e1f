namespace Sollenix.View.Settings
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Browsing security settings view
	/// </summary>
	public partial class BrowsingSecuritySettingsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Sollenix.View.Settings.BrowsingSecuritySettingsView"/> class.
		/// </summary>
		public BrowsingSecuritySettingsView()
		{
			// Attaches the Loaded handler declared in the XAML.
			InitializeComponent();
		}
		
		private void BrowsingSecuritySettingsView_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Sender is this control itself, because the handler is attached to its own Loaded
			// event.
			UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
		}
	}
}
