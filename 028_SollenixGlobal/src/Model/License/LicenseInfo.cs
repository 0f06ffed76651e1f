/*
 * Carries a license's state as serializable data: status, expiry, pricing text, purchase link,
 * seat counts, type and update time. The string-taking constructor turns status and type text into
 * enums and keeps the defaults when parsing fails. DateTime members are excluded from XML, and
 * string twins are written there under the element names ExpirationDate and TimeUpdated instead.
 * Equality and hashing consider only Status and ExpirationDate.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Sollenix.Global.Backend.Dto;
using Sollenix.Global.Properties;

namespace Sollenix.Global.Model.License
{
	public class LicenseInfo
	{
		[DataMember]
		public string ApplicationId { get; set; }

		[DataMember]
		public string ApplicationKey { get; set; }

		[DataMember]
		public LicenseStatus Status { get; set; }

		[DataMember]
		[XmlIgnore]
		public DateTime ExpirationDate { get; set; }

		[DataMember]
		[XmlIgnore]
		public bool UseShortTrial { get; set; }

		[DataMember]
		[XmlIgnore]
		public bool IsShortTrialPassed { get; set; }

		[DataMember]
		[XmlIgnore]
		public string ExperimentType { get; set; }

		[DataMember]
		[XmlIgnore]
		public int ExperimentDaysToExpiration { get; set; }

		/// <summary>
		/// XML carries the expiry only through this string, since ExpirationDate is XML-ignored;
		/// nothing in this class keeps the two in step.
		/// </summary>
		[XmlElement (ElementName = "ExpirationDate")]
		[DataMember]
		public string ExpirationDateStr { get; set; }

		[DataMember]
		public string LicensePrice { get; set; }

		[DataMember]
		public string DiscountText { get; set; }

		[DataMember]
		public string BuyUrl { get; set; }

		[DataMember]
		public int ComputersCount { get; set; }

		[DataMember]
		public int MaxComputersCount { get; set; }

		[DataMember]
		public LicenseType LicenseType { get; set; }

		[DataMember]
		[XmlIgnore]
		public DateTime TimeUpdated { get; set; }

		[DataMember]
		[XmlElement ("TimeUpdated")]
		public string TimeUpdatedStr { get; set; }

		[DataMember]
		public bool IsExpired
		{
			get
			{
				if (Status != LicenseStatus.Paid)
				{
					return Status == LicenseStatus.NotPaid;
				}
				return true;
			}
		}

		[DataMember]
		public bool HasSubscription { get; set; }

		public LicenseInfo()
		{
		}

		/// <summary>
		/// ApplicationId and TimeUpdated are not set here. Status and type go through the parse
		/// helpers, so unrecognised text leaves defaults instead of throwing.
		/// </summary>
		public LicenseInfo(string status, DateTime expirationDate, string applicationKey, string licensePrice, string discountText, string buyUrl, int licenseComputersCount, int licenseMaxComputersCount, string type)
			: this()
		{
			SetStatus(status);
			ExpirationDate = expirationDate;
			ApplicationKey = applicationKey;
			LicensePrice = licensePrice;
			DiscountText = discountText;
			BuyUrl = buyUrl;
			ComputersCount = licenseComputersCount;
			MaxComputersCount = licenseMaxComputersCount;
			SetLicenseType(type);
		}

		public LicenseInfo(ApplicationStatusDto dto)
		{
		}

		/// <summary>
		/// Parsing ignores case, so "paid" and "PAID" both yield LicenseStatus.Paid. On unparseable
		/// input Status keeps its previous value, which after construction is the enum default.
		/// </summary>
		private void SetStatus(string status)
		{
			LicenseStatus parsedStatus;
			if (Enum.TryParse(status, true, out parsedStatus))
			{
				Status = parsedStatus;
			}
		}

		private void SetLicenseType(string type)
		{
			LicenseType parsedType;
			if (Enum.TryParse(type, true, out parsedType))
			{
				LicenseType = parsedType;
			}
		}

		public override string ToString()
		{
			// Placeholder indices 0 through 12 in the LicenseInfoFormat resource map to these
			// arguments in exactly this order.
			return string.Format(AbgGlobal.LicenseInfoFormat, ApplicationId, ApplicationKey, Status.ToString(), ExpirationDate, LicensePrice, DiscountText, BuyUrl, ComputersCount, MaxComputersCount, LicenseType.ToString(), TimeUpdated, IsExpired, HasSubscription);
		}

		public override bool Equals(object obj)
		{
			return (obj is LicenseInfo other) && Equals(other);
		}

		public bool Equals(LicenseInfo other)
		{
			if (other != null && Status == other.Status)
			{
				return ExpirationDate.Equals(other.ExpirationDate);
			}
			return false;
		}

		/// <summary>
		/// Hashes the same two members that Equals compares, so equal instances get equal hash
		/// codes.
		/// </summary>
		public override int GetHashCode()
		{
			return new
			{
				Status,
				ExpirationDate
			}.GetHashCode();
		}
	}
}
