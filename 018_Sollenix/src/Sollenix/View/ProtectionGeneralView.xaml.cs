/*
 * Turns a Return key press in three text boxes into ProtectionViewModel commands: add a site to
 * exceptions, send an ads report, or send a phishing report. Each handler reads DataContext first,
 * ignores every other key, and passes the sender text box as the command parameter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using Sollenix.Commons.Utils;
using Sollenix.ViewModel;

namespace Sollenix.View
{
	/// <summary>
	/// Interaction logic for ProtectionGeneralView.xaml
	/// </summary>
	public partial class ProtectionGeneralView
	{
		#region PrivateMethods
		private void TxtSiteToExceptions_KeyDown(object sender, KeyEventArgs e)
		{
			// ReSharper disable once SuspiciousTypeConversion.Global
			ProtectionViewModel protectionViewModel = DataContext as ProtectionViewModel;
			// Only Return runs a command; other keys return early. e.Handled is never set, so the
			// key press is not marked as consumed.
			if (e.Key != Key.Return)
				return;
			// The as-cast yields null when DataContext is unset or of another type, and then
			// Return does nothing.
			if (protectionViewModel != null)
				protectionViewModel.AddToExceptionsCommand.Execute(sender);
		}

		private void TxtAdsReport_KeyDown(object sender, KeyEventArgs e)
		{
			// ReSharper disable once SuspiciousTypeConversion.Global
			ProtectionViewModel protectionViewModel = DataContext as ProtectionViewModel;
			if (e.Key != Key.Return)
				return;
			if (protectionViewModel != null)
				protectionViewModel.SendAdsReportCommand.Execute(sender);
		}

		private void TxtPhishingSite_KeyDown(object sender, KeyEventArgs e)
		{
			// ReSharper disable once SuspiciousTypeConversion.Global
			ProtectionViewModel protectionViewModel = DataContext as ProtectionViewModel;
			if (e.Key != Key.Return)
				return;
			if (protectionViewModel != null)
				protectionViewModel.SendPhishingReportCommand.Execute(sender);
		}
		#endregion

		#region public methods
		/// <summary>
		/// Public constructor without params
		/// </summary>
		public ProtectionGeneralView()
		{
			InitializeComponent();
		}


		#endregion
	}
}
