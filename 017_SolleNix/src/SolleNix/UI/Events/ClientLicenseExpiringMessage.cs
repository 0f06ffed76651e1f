/*
 * A ClientMessage that carries a LicenseInfo set once in the constructor; the getter-only property
 * cannot be changed after that.
 */
using Sollenix.Global.Model.License;

namespace Sollenix.UI.Events
{
    public class ClientLicenseExpiringMessage : ClientMessage
    {
        public LicenseInfo LicenseInfo { get; }
        
        public ClientLicenseExpiringMessage(LicenseInfo licenseInfo)
        {
            this.LicenseInfo = licenseInfo;
        }
    }
}
