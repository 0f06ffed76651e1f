using System;
using Sollenix.Commons.Model.License;
using Sollenix.Global.Model.Protobuf;

namespace Sollenix.UI.Model
{
    /// <summary>
    /// UI model of the licence details the service reports (Sollenix.Global.Model.License.LicenseInfo),
    /// with the members the client's licence services, messages and views read. IsExpired is the
    /// service's value as reported, not worked out here.
    /// </summary>
    public class LicenseInfoUI
    {
        public string ApplicationId { get; set; }

        public string ApplicationKey { get; set; }

        public LicenseStatus Status { get; set; }

        public DateTime ExpirationDate { get; set; }

        public TrialStatus TrialStatus { get; set; }

        public LicenseType LicenseType { get; set; }

        public int MaxComputersCount { get; set; }

        public string DiscountText { get; set; }

        public bool IsExpired { get; set; }
    }
}
