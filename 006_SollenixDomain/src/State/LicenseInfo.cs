/*
 * LicenseInfo holds the license state for one application: key, status, expiration, price and
 * discount text, buy link, seat counts, type and the time it was last updated. The parameterised
 * constructor turns raw status and type strings into enums by matching them against constants on
 * SR, and clamps both seat counts to at least 1. For XML, the two DateTime properties are hidden
 * and written instead through string properties that format with the invariant culture and parse
 * back with DateTime.Parse. Equality compares every stored property, and hashing combines most of
 * them with multiply-by-397 and XOR.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;



namespace Sollenix.Domain.State
{
    [Serializable]
    public class LicenseInfo
    {
        [DataMember]
        public string ApplicationId { get; set; }

        [DataMember]
        public string ApplicationKey { get; set; }

        [DataMember]
        public LicenseStatus Status { get; set; }

        /// <summary>
        /// XmlSerializer skips this property; ExpirationDateStr below writes and reads the same
        /// value under the element name ExpirationDate.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public DateTime ExpirationDate { get; set; }

        [DataMember]
        [XmlElement(ElementName = "ExpirationDate")]
        public string ExpirationDateStr
        {
            get
            {
                // Invariant culture gives month/day/year order with 24-hour time. DateTime.Parse
                // in the setter uses the current thread culture when it reads the value back.
                return ExpirationDate.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                ExpirationDate = DateTime.Parse(value);
            }
        }

        [DataMember]
        public string LicensePrice { get; set; }

        [DataMember]
        public string DiscountText { get; set; }

        [DataMember]
        public string BuyUrl { get; set; }

        [DataMember]
        public int LicenseComputersCount { get; set; }

        [DataMember]
        public int LicenseMaxComputersCount { get; set; }

        [DataMember]
        public LicenseType LicenseType { get; set; }

        /// <summary>
        /// This follows the same pattern as ExpirationDate: it is ignored by XML, and
        /// TimeUpdatedStr carries it under the element name TimeUpdated.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public DateTime TimeUpdated { get; set; }

        [DataMember]
        [XmlElement(ElementName = "TimeUpdated")]
        public string TimeUpdatedStr
        {
            get
            {
                return TimeUpdated.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                TimeUpdated = DateTime.Parse(value);
            }
        }

        /// <summary>
        /// Only Active and Trial count as not expired, so WrongKey, Blocked, AlreadyActivated,
        /// BlockedAppId and Expired all make this true.
        /// </summary>
        [DataMember]
        public bool IsExpired
        {
            get
            {
                return Status != LicenseStatus.Active && Status != LicenseStatus.Trial;
            }
        }

        /// <summary>
        /// Empty constructor. Should be defined explicitly, because we define two constructors.
        /// </summary>
        public LicenseInfo()
        {
        }

        /// <summary>
        /// ApplicationId and TimeUpdated are not set here, so they stay null and default(DateTime)
        /// until the caller assigns them.
        /// </summary>
        public LicenseInfo(
            string status,
            DateTime expirationDate,
            string applicationKey,
            string licensePrice,
            string discountText,
            string buyUrl,
            int licenseComputersCount,
            int licenseMaxComputersCount,
            string type
            )
        {
            // Matching is exact and case-sensitive. A null status or any unlisted value falls to
            // the default branch and becomes BlockedAppId.
            switch (status)
            {
                case SR.activeStatus:
                    {
                        Status = LicenseStatus.Active;
                        break;
                    }
                case SR.expiredStatus:
                    {
                        Status = LicenseStatus.Expired;
                        break;
                    }
                case SR.trialStatus:
                    {
                        Status = LicenseStatus.Trial;
                        break;
                    }
                case SR.blockedStatus:
                    {
                        Status = LicenseStatus.Blocked;
                        break;
                    }
                case SR.wrongKeyStatus:
                    {
                        Status = LicenseStatus.WrongKey;
                        break;
                    }
                case SR.alreadyActivatedStatus:
                    {
                        Status = LicenseStatus.AlreadyActivated;
                        break;
                    }
                case SR.blockedAppIdStatus:
                    {
                        Status = LicenseStatus.BlockedAppId;
                        break;
                    }
                default:
                    {
                        Status = LicenseStatus.BlockedAppId;
                        break;
                    }
            }

            ExpirationDate = expirationDate;
            ApplicationKey = applicationKey;
            LicensePrice = licensePrice;
            DiscountText = discountText;
            BuyUrl = buyUrl;
            // A zero or negative count becomes 1, so -3 and 0 both store 1, while 5 stays 5. The
            // max count gets the same clamp on the next line, but neither is checked against the
            // other.
            LicenseComputersCount = licenseComputersCount <= 0 ? 1 : licenseComputersCount;
            LicenseMaxComputersCount = licenseMaxComputersCount <= 0 ? 1 : licenseMaxComputersCount;

            // A type string that is null or matches none of beta, premium or bonus gives Standard.
            if (type != null)
            {
                if (type == SR.beta)
                {
                    LicenseType = LicenseType.Beta;
                }
                else if (type == SR.premium)
                {
                    LicenseType = LicenseType.Premium;
                }
                else if (type == SR.bonus)
                {
                    LicenseType = LicenseType.Bonus;
                }
                else
                {
                    LicenseType = LicenseType.Standard;
                }
            }
            else
            {
                LicenseType = LicenseType.Standard;
            }
        }

        /// <summary>
        /// Each property goes on its own line, with names padded so the values line up.
        /// LicenseMaxComputersCount fills the whole padding width, so its value follows with no
        /// space. The dates use the current culture here, and the last line has no trailing
        /// newline.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("ApplicationId           {0}", ApplicationId).AppendLine();
            sb.AppendFormat("ApplicationKey          {0}", ApplicationKey).AppendLine();
            sb.AppendFormat("Status                  {0}", Status).AppendLine();
            sb.AppendFormat("ExpirationDate          {0}", ExpirationDate).AppendLine();
            sb.AppendFormat("LicensePrice            {0}", LicensePrice).AppendLine();
            sb.AppendFormat("DiscountText            {0}", DiscountText).AppendLine();
            sb.AppendFormat("BuyUrl                  {0}", BuyUrl).AppendLine();
            sb.AppendFormat("LicenseComputersCount   {0}", LicenseComputersCount).AppendLine();
            sb.AppendFormat("LicenseMaxComputersCount{0}", LicenseMaxComputersCount).AppendLine();
            sb.AppendFormat("LicenseType             {0}", LicenseType).AppendLine();
            sb.AppendFormat("TimeUpdated             {0}", TimeUpdated);
            return sb.ToString();
        }

        #region equality 

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a derived class never equals a
            // LicenseInfo, even when all properties match.
            if (obj.GetType() != typeof(LicenseInfo)) return false;
            return Equals((LicenseInfo)obj);
        }

        public bool Equals(LicenseInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The static object.Equals treats two null strings as equal and a null against a
            // non-null as unequal. IsExpired is left out because it comes from Status.
            return Equals(other.ApplicationId, ApplicationId) &&
                   other.LicenseMaxComputersCount == LicenseMaxComputersCount &&
                   Equals(other.BuyUrl, BuyUrl) &&
                   other.ExpirationDate.Equals(ExpirationDate) &&
                   Equals(other.ApplicationKey, ApplicationKey) &&
                   Equals(other.LicensePrice, LicensePrice) &&
                   Equals(other.DiscountText, DiscountText) &&
                   other.LicenseComputersCount == LicenseComputersCount &&
                   Equals(other.Status, Status) &&
                   Equals(other.LicenseType, LicenseType) &&
                   other.TimeUpdated.Equals(TimeUpdated);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // DiscountText and BuyUrl are left out of the hash. Objects that are equal still
                // get equal hashes, since every property used here is also compared in Equals. A
                // null string adds 0, and unchecked lets the multiply wrap on overflow instead of
                // throwing.
                int result = (ApplicationId != null ? ApplicationId.GetHashCode() : 0);
                result = (result * 397) ^ (ApplicationKey != null ? ApplicationKey.GetHashCode() : 0);
                result = (result * 397) ^ Status.GetHashCode();
                result = (result * 397) ^ ExpirationDate.GetHashCode();
                result = (result * 397) ^ (LicensePrice != null ? LicensePrice.GetHashCode() : 0);
                result = (result * 397) ^ LicenseComputersCount;
                result = (result * 397) ^ LicenseMaxComputersCount;
                result = (result * 397) ^ LicenseType.GetHashCode();
                result = (result * 397) ^ TimeUpdated.GetHashCode();
                return result;
            }
        }

        #endregion
    }
}
