namespace Sollenix.View.Settings
{
	using System.Windows;
	using System.Windows.Controls;

	using SolleNix.Utils.Logging;

	/// <summary>
	/// General tab view
	/// </summary>
	public partial class GeneralSettingsView : UserControl
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:Sollenix.View.Settings.GeneralSettingsView" /> class.
		/// </summary>
		public GeneralSettingsView()
		{
			// Wires the Loaded handler named in the XAML.
			InitializeComponent();
		}

		private void GeneralSettingsView_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Logged before binding, so the entry is written even if the binding call throws.
			Logger.Info("{0} loaded.", this);
			UI.Utilities.ControlEventRelay.RaiseEventOnGrandParentControl(this, sender);
		}
	}
}
