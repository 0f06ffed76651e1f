using System.Runtime.CompilerServices;
using TinyMessenger;
namespace Sollenix.UI.Events
{
	/// <summary>
	/// License expired message
	/// </summary>
    public class LicenseExpiredMessage : ITinyMessage
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="licenseInfo">License info</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseExpiredMessage(Sollenix.UI.Model.LicenseInfoUI licenseInfo)
        {
            // A null licenseInfo is stored without any check. Sender has a private setter and
            // nothing in this class assigns it, so it always reads null.
            LicenseInfo = licenseInfo;
        }

		/// <summary>
		/// License info
		/// </summary>
        public Sollenix.UI.Model.LicenseInfoUI LicenseInfo { get; set; }

		/// <summary>
		/// Sender
		/// </summary>
		public object Sender { get; private set; }
    }
}
