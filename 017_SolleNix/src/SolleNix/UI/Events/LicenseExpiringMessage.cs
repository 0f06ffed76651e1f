using System.Runtime.CompilerServices;
using TinyMessenger;

namespace Sollenix.UI.Events
{
	/// <summary>
	/// License expiring message
	/// </summary>
	public class LicenseExpiringMessage : ITinyMessage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="licenseInfo">License info</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LicenseExpiringMessage(Sollenix.UI.Model.LicenseInfoUI licenseInfo)
		{
			// Only the license info is set here. IsTrialStarted stays false unless a caller sets
			// it afterwards, and Sender is never assigned, so subscribers always read null for it.
			LicenseInfo = licenseInfo;
		}

		/// <summary>
		/// License info
		/// </summary>
		public Sollenix.UI.Model.LicenseInfoUI LicenseInfo { get; set; }

		/// <summary>
		/// Is trial started and message from it
		/// </summary>
		public bool IsTrialStarted { get; set; }

		/// <summary>
		/// Sender
		/// </summary>
		public object Sender { get; private set; }
	}
}
