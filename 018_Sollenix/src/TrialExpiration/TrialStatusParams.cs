/*
 * Copies the trial-seen flag and expiration notification stage from persisted application settings
 * at construction, and writes them back to those settings whenever a property update is signalled.
 */
using System.Runtime.CompilerServices;

namespace TrialExpiration
{
	using Sollenix.Global.Model.License;
	using Sollenix.Properties;

	internal class TrialStatusParams : LicenseParamsProxy
	{
		#region Constructors

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TrialStatusParams()
		{
			TrialSeen = Settings.Default.TrialSeen;
			ExpirationNotifyStage = Settings.Default.ExpirationSeenCount;
		}
		#endregion
		#region Other

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnPropertyUpdate()
		{
			Settings.Default.TrialSeen = TrialSeen;
			// The notification stage is stored under the ExpirationSeenCount setting, so both
			// names refer to one value.
			Settings.Default.ExpirationSeenCount = ExpirationNotifyStage;
		}
		#endregion
	}
}
