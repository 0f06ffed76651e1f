using System;
using System.Linq;
using System.Xml.Serialization;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// Class for parsing the answer from the license-service API.
    /// </summary>
    [XmlRoot("response")]
    public class ApplicationStatusDto
    {
        /// <summary>
        /// Application license status
        /// </summary>
        [XmlElement("license-status")]
        public string Status { get; set; }


        /// <summary>
        /// Number of days before license expires
        /// </summary>
        [XmlElement("days-to-expire")]
        public int DaysToExpire { get; set; }

        /// <summary>
        /// Application key
        /// </summary>
        [XmlElement("application-key")]
        public string ApplicationKey { get; set; }

        /// <summary>
        /// License expiration date
        /// </summary>
        [XmlElement("expiration-date")]
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// License price
        /// </summary>
        [XmlElement("license-price")]
        public string LicensePrice { get; set; }

        /// <summary>
        /// Discount text
        /// </summary>
        [XmlElement("discount-text")]
        public string DiscountText { get; set; }

        /// <summary>
        /// Object, containing the actual buy URL
        /// </summary>
        [XmlElement("buy-url")]
        public string BuyUrl { get; set; }

        /// <summary>
        /// The maximum number of licenses are available for activating
        /// </summary>
        [XmlElement("license-max-computers-count")]
        public int LicenseMaxComputersCount { get; set; }

        /// <summary>
        /// The number of licenses that are activated now
        /// </summary>
        [XmlElement("license-computers-count")]
        public int LicenseComputersCount { get; set; }

        /// <summary>
        /// Application license type
        /// </summary>
        [XmlElement("license-type")]
        public string LicenseType { get; set; }
        
        /// <summary>
        /// Indicator of subscription is available for current account
        /// </summary>
        [XmlElement("subscription-status")]
        public SubscriptionStatusDto SubscriptionStatus { get; set; }

        /// <summary>
        /// Indicator of experimental features availability
        /// </summary>
        [XmlElement("experiments")]
        public ExperimentDto Experiments { get; set; }
    }
}
