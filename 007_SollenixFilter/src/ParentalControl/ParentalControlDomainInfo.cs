using System;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Filter.ParentalControl
{
    /// <summary>
    /// Parental control verdict on a domain, kept until Expired (see ParentalControlHelper)
    /// </summary>
    public class ParentalControlDomainInfo
    {
        public string Domain { get; set; }

        public bool Blocked { get; set; }

        public ParentalControlReason Reason { get; set; }

        public DateTime Expired { get; set; }
    }
}
