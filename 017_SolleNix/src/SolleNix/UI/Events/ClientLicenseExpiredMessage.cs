/*
 * A ClientMessage that carries the LicenseInfo passed to its constructor; the public setter lets
 * that value be replaced after construction.
 */
using Sollenix.Global.Model.License;

namespace Sollenix.UI.Events
{
    public class ClientLicenseExpiredMessage: ClientMessage
    {
        public ClientLicenseExpiredMessage(LicenseInfo licenseInfo)
        {
            this.LicenseInfo = licenseInfo;
        }

        public LicenseInfo LicenseInfo { get; set; }
    }
}
