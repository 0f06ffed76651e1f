namespace Sollenix.Commons.Backend.Dto
{
    using System;
    using System.Xml.Serialization;
    using Sollenix.Global.Backend.Dto;

    /// <summary>
    /// The status of an application license.
    /// </summary>
    [XmlRoot("response")]
	public class ApplicationStatusDto
    {
        /// <summary>
        /// Gets or sets status.
        /// </summary>
        [XmlElement("license-status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the number of days left to the expire date of the license.
        /// </summary>
        [XmlElement("days-to-expire")]
        public int DaysToExpire { get; set; }

        /// <summary>
        /// Gets or sets the application key of the license.
        /// </summary>
        [XmlElement("application-key")]
        public string ApplicationKey { get; set; }

        /// <summary>
        /// Gets or sets the email of the user the license belongs to.
        /// </summary>
        [XmlElement("application-key-owner")]
        public string UserEmail { get; set; }

        /// <summary>
        /// Gets or sets the expiration date of the license.
        /// </summary>
        [XmlElement("expiration-date")]
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// The type of the license.
        /// </summary>
        [XmlElement("license-type")]
        public string LicenseType { get; set; }

        /// <summary>
        /// Price text as the server sends it; kept as a string, so no number parsing happens here.
        /// </summary>
        [XmlElement("license-price")]
        public string LicensePrice { get; set; }

        /// <summary>
        /// Discount programm data
        /// </summary>
        [XmlElement("discount-text")]
        public string DiscountText { get; set; }

        /// <summary>
        /// Url for license renewal.
        /// </summary>
        [XmlElement("buy-url")]
        public string BuyUrl { get; set; }

        /// <summary>
        /// Upper limit of computers this license may be activated on.
        /// </summary>
        [XmlElement("license-max-computers-count")]
        public int LicenseMaxComputersCount { get; set; }

        /// <summary>
        /// Number of computers the license is currently activated on, to compare with the maximum
        /// above.
        /// </summary>
        [XmlElement("license-computers-count")]
        public int LicenseComputersCount { get; set; }

        /// <summary>
        /// Maps the "license-trial" element; the property name says long trial, so check the server
        /// meaning before reusing it.
        /// </summary>
        [XmlElement("license-trial")]
        public bool IsLicenseLongTrial { get; set; }

        /// <summary>
        /// True when the license has no expiration, so DaysToExpire and ExpirationDate may not be
        /// meaningful.
        /// </summary>
        [XmlElement("license-lifetime")]
        public bool IsLicenseLifeTime { get; set; }

        /// <summary>
        /// Nested element; stays null when the response omits it.
        /// </summary>
        [XmlElement("subscription-status")]
        public SubscriptionStatusDto SubscriptionStatus { get; set; }

        /// <summary>
        /// Nested element; stays null when the response omits it.
        /// </summary>
        [XmlElement("ext-trial-info")]
        public ExtTrialInfoDto ExtTrialInfo { get; set; }

        /// <summary>
        /// Returns application key status
        /// </summary>
        [XmlElement("application-key-status")]
        public string ApplicationKeyStatus { get; set; }
    }
}
