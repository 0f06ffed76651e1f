namespace Sollenix.View.Settings
{
	using System.Windows;
	using System.Windows.Controls;
	
	/// <summary>
	/// User.js view
	/// </summary>
	public partial class UserscriptsSettingsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Sollenix.View.Settings.UserscriptsSettingsView" /> class.
		/// </summary>
		public UserscriptsSettingsView()
		{
			// Loads the layout and hooks up the Loaded handler declared in the XAML.
			InitializeComponent();
		}
		
		private void UserscriptsView_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Both arguments refer to this same control.
			UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
		}
	}
}
