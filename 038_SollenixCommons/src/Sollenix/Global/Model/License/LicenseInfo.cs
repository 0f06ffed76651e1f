/*
 * Holds the client's license state and builds it either from an ApplicationStatusDto returned by
 * the backend or from plain strings. The DTO constructor first copies the raw fields and maps the
 * subscription block. It then derives Status from the status and application key codes, followed
 * by the license type, the trial state and the trial extension info, in that order. CheckTrial
 * reads Status, so it must run after Status is set. String codes go through ParseLicenseStatus or
 * the instance lookup tables, and unknown codes fall to a default value. IsExpired combines Status
 * and TrialStatus, while Equals and GetHashCode work on a fixed subset of the fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Sollenix.Commons.Backend.Dto;
using SubscriptionStatusDto = Sollenix.Global.Backend.Dto.SubscriptionStatusDto;
using Sollenix.Commons.Model.License;
using Sollenix.Global.Model.Protobuf;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Workaround;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Global.Model.License
{
    /// <summary>
    /// Client license representation
    /// </summary>
    public class LicenseInfo
    {
        [DataMember]
        public string ApplicationId { get; set; }

        /// <summary>
        /// Application key - can be null if user license is over and client is non-licensed
        /// </summary>
        [DataMember]
        public string ApplicationKey { get; set; }

        /// <summary>
        /// Days till expiration
        /// </summary>
        [DataMember]
        public int DaysToExpire { get; set; }

        /// <summary>
        /// Current state of license
        /// </summary>
        [DataMember]
        public LicenseStatus Status { get; set; }

        /// <summary>
        /// License expiration date. 
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        [XmlIgnore]
        [TempWorkaround("Used only for solving https://issues.example/browse/PRJ-24141")]
        public DateTime OverridenExpirationDate { get; set; }

        [DataMember]
        [XmlIgnore]
        [Obsolete("Use trial status")]
        public bool UseShortTrial { get; set; }

        [DataMember]
        [XmlIgnore]
        [Obsolete("Use trial status")]
        public bool IsShortTrialPassed { get; set; }

        [DataMember]
        [XmlIgnore]
        public int LocalTrialDaysToExpiration { get; set; }

        /// <summary>
        /// Current state of trial
        /// </summary>
        [DataMember]
        public TrialStatus TrialStatus { get; set; }

        /// <summary>
        /// Trial expiration date. 
        /// </summary>
        [DataMember]
        public DateTime TrialExpirationDate { get; set; }

        /// <summary>
        /// Sale percents for trial long
        /// </summary>
        [DataMember]
        public double LongTrialEndDiscountPercent { get; set; }

        /// <summary>
        /// Sale percents for license
        /// </summary>
        [DataMember]
        public double LicenseEndDiscountPercent { get; set; }

        /// <summary>
        /// Info about extension trial
        /// </summary>
        [DataMember]
        public TrialExtensionAvailability TrialExtensionAvailability { get; set; }

        /// <summary>
        /// Extension duration in days
        /// </summary>
        [DataMember]
        public int? TrialExtensionDurationDays { get; set; }

        /// <summary>
        /// Price with discount or null if error getting data from the service
        /// </summary>
        [DataMember]
        public string LicensePrice { get; set; }

        /// <summary>
        /// Discount text if there is sale or null if there is not sale or error getting data from the service
        /// </summary>
        [DataMember]
        public string DiscountText { get; set; }

        /// <summary>
        /// Hyperlink for buy
        /// </summary>
        [DataMember]
        public string BuyUrl { get; set; }

        /// <summary>
        /// Count of computers where client is licensed
        /// </summary>
        [DataMember]
        public int ComputersCount { get; set; }

        /// <summary>
        /// Maximum number of computers where client could be licensed
        /// </summary>
        [DataMember]
        public int MaxComputersCount { get; set; }

        /// <summary>
        /// Determines type of license
        /// </summary>
        [DataMember]
        public LicenseType LicenseType { get; set; }
		
        // The invariant culture ("yyyy-MM-dd HH:mm:ss") is used.

        /// <summary>
        /// Date and time when license was checked
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public DateTime TimeUpdated { get; set; }

        /// <summary>
        /// Carries TimeUpdated in XML: TimeUpdated itself is XmlIgnore, and this property takes the
        /// element name TimeUpdated, so XML holds a formatted string instead of the DateTime.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "TimeUpdated")]
        public string TimeUpdatedStr
        {
            // Writes with the invariant culture at whole-second precision, so fractional seconds
            // and the DateTimeKind are not kept; for example 13:05:09.750 is written as 13:05:09.
            get { return TimeUpdated.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
            // Reads back with DateTime.Parse and no culture argument, so parsing follows the
            // current thread culture.
            set { TimeUpdated = DateTime.Parse(value); }
        }

        [DataMember]
        public bool IsExpired
        {
            get
            {
                // Expired means neither an active license nor a usable trial. Status Trial with
                // TrialStatus UnregisteredTrialStarted gives false. Status Expired gives true,
                // because IsTrialDisabled is true whenever Status is not Trial. Status Active
                // always gives false.
                return Status != LicenseStatus.Active && IsTrialDisabled();
            }
        }

        private bool IsTrialDisabled()
        {
            // A trial counts as disabled when Status is not Trial at all, or when it is Trial but
            // either trial-expired state has been set.
            return Status != LicenseStatus.Trial || TrialStatus == TrialStatus.RegisteredTrialExpired || TrialStatus == TrialStatus.UnregisteredTrialExpired;
        }

        [DataMember]
        public bool HasSubscription { get; set; }

        /// <summary>
        /// Null when no subscription block came in the DTO or its code is not in
        /// subscriptionStatusMap.
        /// </summary>
        [DataMember]
        public SubscriptionStatus? SubscriptionStatus { get; set; }

        /// <summary>
        /// Holds a date only for yearly or monthly subscriptions; see SetNextBillDate.
        /// </summary>
        [DataMember]
        public DateTime? NextBillDate { get; set; }

        [DataMember]
        public string UserEmail { get; set; }

        /// <summary>
        /// Null when the DTO code is null or not found in applicationKeyStatusMap.
        /// </summary>
        [DataMember]
        public ApplicationKeyStatus? ApplicationKeyStatus { get; set; }

        #region Constructors

        /// <summary>
        /// Leaves every property at its type default, so Status and LicenseType hold their zero
        /// enum values until assigned.
        /// </summary>
        public LicenseInfo() { }

        /// <summary>
        /// Creates license with predefined data
        /// </summary>
        /// <param name="status">Current status of license. See <see cref="LicenseStatus"/> for the meaning</param>
        /// <param name="expirationDate">Expiration date of license</param>
        /// <param name="applicationKey">Valid application key</param>
        /// <param name="licensePrice">Price of license with discount</param>
        /// <param name="discountText">Discount, for example: -25%</param>
        /// <param name="buyUrl">URL to buy license</param>
        /// <param name="licenseComputersCount">Count of computers where client is licensed</param>
        /// <param name="licenseMaxComputersCount">Maximum number of computers where client could be licensed</param>
        /// <param name="type">String type of license. Like Standard, Enterprise, etc</param>
        public LicenseInfo(
            string status, DateTime expirationDate, string applicationKey, string licensePrice, string discountText,
            string buyUrl, int licenseComputersCount, int licenseMaxComputersCount, string type)
        {
            // Unlike the DTO constructor, this one always sets ExpirationDate and leaves
            // DaysToExpire, subscription, trial and extension fields at their defaults.
            ExpirationDate = expirationDate;
            ApplicationKey = applicationKey;
            LicensePrice = licensePrice;
            DiscountText = discountText;
            BuyUrl = buyUrl;
            // Counts of zero or below are clamped to 1, so 0 or -3 becomes 1, while positive
            // values pass through unchanged.
            ComputersCount = licenseComputersCount > 0 ? licenseComputersCount : 1;
            MaxComputersCount = licenseMaxComputersCount > 0 ? licenseMaxComputersCount : 1;

            // An unrecognised or null status string becomes NotExist; an unknown or null type
            // string gives Standard.
            Status = ParseLicenseStatus(status);
            SetType(type);
        }

        /// <summary>
        ///	Creates license with predefined json message
        /// </summary>
        public LicenseInfo(ApplicationStatusDto dto)
            : this(dto, null)
        {
        }

        /// <summary>
        ///	Creates license with predefined json message
        /// </summary>
        public LicenseInfo(ApplicationStatusDto dto, LicenseInfo previousLicenseInfo)
        {
            // Lifetime licenses leave ExpirationDate null, which also keeps TrialExpirationDate
            // unset in CheckTrial.
            if (!dto.IsLicenseLifeTime)
            {
                ExpirationDate = dto.ExpirationDate;
            }

            DaysToExpire = dto.DaysToExpire;
            ApplicationKey = dto.ApplicationKey;
            LicensePrice = dto.LicensePrice;
            DiscountText = dto.DiscountText;
            BuyUrl = dto.BuyUrl;
            ComputersCount = dto.LicenseComputersCount > 0 ? dto.LicenseComputersCount : 1;
            MaxComputersCount = dto.LicenseMaxComputersCount > 0 ? dto.LicenseMaxComputersCount : 1;

            UserEmail = dto.UserEmail;
            // Without a subscription block, HasSubscription stays false and SubscriptionStatus and
            // NextBillDate stay null.
            SubscriptionStatusDto subscriptionStatus = dto.SubscriptionStatus;
            if (subscriptionStatus != null)
            {
                // True only for the active code; a past-due or paused subscription still gets a
                // SubscriptionStatus but HasSubscription stays false.
                HasSubscription = subscriptionStatus.Status == SubscriptionStatusDto.CODE_ACTIVE;
                ParseSubscriptionStatus(subscriptionStatus.Status);
                SetNextBillDate(subscriptionStatus);
            }

            // Must come before CheckTrial, because IsTrialMode reads Status.
            Status = GetLicenseStatus(dto);

            SetType(dto.LicenseType);
            CheckTrial(dto);

            // Falls back to previousLicenseInfo when the server sends no availability value.
            SetExtTrialInfo(dto.ExtTrialInfo, previousLicenseInfo);
            SetApplicationKeyStatus(dto.ApplicationKeyStatus);
        }

        private LicenseStatus GetLicenseStatus(ApplicationStatusDto dto)
        {
            // With an empty status code but a key code present, the key code alone decides, parsed
            // by the same switch; for example an empty status with key status CODEVALID gives
            // Active.
            if (string.IsNullOrEmpty(dto.Status) && !string.IsNullOrEmpty(dto.ApplicationKeyStatus))
            {
                LicenseStatus applicationKeyStatus = ParseLicenseStatus(dto.ApplicationKeyStatus);
                Logger.Verbose("Logic problem. We have status from the API - {0} and application key status - {1}. We will use it instead", dto.ApplicationKeyStatus, applicationKeyStatus);
                return applicationKeyStatus;
            }

            LicenseStatus res = ParseLicenseStatus(dto.Status);

            // Without a key code, the main status stands as parsed.
            if (string.IsNullOrEmpty(dto.ApplicationKeyStatus))
            {
                return res;
            }

            LicenseStatus statusFromAppKey = ParseLicenseStatus(dto.ApplicationKeyStatus);
            // A key code overrides the main status only when it parses to NotExist, which happens
            // for any code the switch does not list. Status Active with an unlisted key code gives
            // NotExist, while the key code MAXCOMPUTERS_EXCEED leaves Active unchanged.
            if (statusFromAppKey == LicenseStatus.NotExist)
			{
				res = statusFromAppKey;
			}

            return res;
        }


        /// <summary>
        /// Sets TrialExpirationDate and TrialStatus, testing four cases in order: unregistered
        /// expired, unregistered started, registered expired, registered started. When no trial is
        /// active, TrialStatus keeps its default.
        /// </summary>
        private void CheckTrial(ApplicationStatusDto dto)
        {
            // The expiration date.
            var isTrialExpiredByDate = dto.ExpirationDate < DateTime.Now;

            // Trial mode for the current user - application key is null or empty
            var trialMode = IsTrialMode(dto);

            // Conversion trial - trial mode end but paid extension of the trial is activated
            var isLicenseLongTrial = dto.IsLicenseLongTrial;

            // A trial is active either in plain trial mode or on a paid long trial.
            bool isTrialActive = trialMode || isLicenseLongTrial;

            Logger.Verbose("CheckTrial: Status - {0}, isLicenseLongTrial - {1}, ExpirationDate - {2}, isTrialExpiredByDate - {3}, trialMode - {4}, isLicenseLongTrial - {5}",
				Status, dto.IsLicenseLongTrial, dto.ExpirationDate, isTrialExpiredByDate, trialMode, isLicenseLongTrial);

            if (!isTrialActive)
            {
                Logger.Verbose("CheckTrial: Trial inactive. Statuses is not set.");
                return;
            }

            // Uses the ExpirationDate property, which stays null for lifetime licenses, so
            // TrialExpirationDate then keeps its default.
            if (ExpirationDate.HasValue)
            {
                TrialExpirationDate = ExpirationDate.Value;

                Logger.Verbose("CheckTrial: Trial TrialExpirationDate = {0}", TrialExpirationDate);
            }

            // Trial mode is checked first, so when both flags hold only the Unregistered states
            // are set. For example, trialMode true with dto.ExpirationDate an hour before
            // DateTime.Now gives UnregisteredTrialExpired.
            if (trialMode && isTrialExpiredByDate)
            {
                TrialStatus = TrialStatus.UnregisteredTrialExpired;
                Logger.Verbose("CheckTrial: Set 'UnregisteredTrialExpired' TrialStatus");
                return;
            }

            if (trialMode)
            {
                TrialStatus = TrialStatus.UnregisteredTrialStarted;
                Logger.Verbose("CheckTrial: Set 'UnregisteredTrialStarted' TrialStatus");
                return;
            }

            // Reached only when trialMode is false, so the long trial is the active one here.
            if (isTrialExpiredByDate && isLicenseLongTrial)
            {
                TrialStatus = TrialStatus.RegisteredTrialExpired;
                Logger.Verbose("CheckTrial: Set 'RegisteredTrialExpired' TrialStatus");
                return;
            }

            if (isLicenseLongTrial)
            {
                TrialStatus = TrialStatus.RegisteredTrialStarted;
                Logger.Verbose("CheckTrial: Set 'RegisteredTrialStarted' TrialStatus");
            }
        }

        private bool IsTrialMode(ApplicationStatusDto dto)
        {
			// Status = "Trial" -> Trial == true
			var licenseInTrial = Status == LicenseStatus.Trial;

            // ApplicationKey is NULL or EMPTY and Status == Expired -> Trial == true
            var trialCheck = string.IsNullOrEmpty(dto.ApplicationKey) && Status == LicenseStatus.Expired;

            // Status Expired with an empty application key counts as trial mode; Status Expired
            // with a key, or Status Active, does not.
            return licenseInTrial || trialCheck;
        }

        /// <param name="extTrialInfoDto">Ext trial status from the API</param>
        /// <param name="previousLicenseInfoDto">Last license state from the API</param>
        private void SetExtTrialInfo(ExtTrialInfoDto extTrialInfoDto, LicenseInfo previousLicenseInfoDto)
        {
            // A null DTO or a null Available both mean the server gave no answer; a false
            // Available is a real answer and becomes Unavailable.
            if (extTrialInfoDto?.Available == null)
            {
                SetExtTrialInfo(previousLicenseInfoDto);
                return;
            }

            SetExtTrialInfo(extTrialInfoDto);
        }

        /// <summary>
        /// With no earlier license, availability becomes Unknown and the duration null. Otherwise
        /// both values are copied from it, so they carry over between updates as long as callers
        /// pass the previous instance.
        /// </summary>
        private void SetExtTrialInfo(LicenseInfo previousLicenseInfoDto)
        {
            if (previousLicenseInfoDto == null)
            {
                TrialExtensionAvailability = TrialExtensionAvailability.Unknown;
                TrialExtensionDurationDays = null;
                Logger.Verbose("License info: Trial extension info not got from the server and last license info not found. We will check the trial extension by the time.");
                return;
            }

            TrialExtensionAvailability = previousLicenseInfoDto.TrialExtensionAvailability;
            TrialExtensionDurationDays = previousLicenseInfoDto.TrialExtensionDurationDays;
            Logger.Verbose("License info: Trial extensions available from last license info - {0}", TrialExtensionAvailability);
        }

        private void SetExtTrialInfo(ExtTrialInfoDto dto)
        {
            // Available is non-null here because the caller checked it. DurationDays is copied as
            // is, even when it is null.
            var availability = dto.Available.Value ? TrialExtensionAvailability.Available : TrialExtensionAvailability.Unavailable;
            TrialExtensionAvailability = availability;
            TrialExtensionDurationDays = dto.DurationDays;
            Logger.Info("License info: Trial extensions available from server - {0}, duration - {1} days", dto.Available.Value, dto.DurationDays);
        }

        private void SetApplicationKeyStatus(string dtoApplicationKeyStatus)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key; a
            // null or unmapped code leaves ApplicationKeyStatus null.
            if (dtoApplicationKeyStatus != null && applicationKeyStatusMap.TryGetValue(dtoApplicationKeyStatus, out var status))
            {
                ApplicationKeyStatus = status;
                return;
            }

            this.ApplicationKeyStatus = null;
        }

        private void SetNextBillDate(SubscriptionStatusDto dto)
        {
            // Any other duration clears NextBillDate, even if the DTO carries a date.
            if (dto.Duration == SubscriptionStatusDto.DURATION_YEARLY || dto.Duration == SubscriptionStatusDto.DURATION_MONTHLY)
            {
                NextBillDate = dto.NextBillDate;
            }
            else
            {
                NextBillDate = null;
            }
        }

        /// <summary>
        /// Maps backend type strings to LicenseType. Keys other than Beta are enum member names,
        /// and UnknownEnterprise maps to Premium, not to itself. Field initializers run before
        /// constructor bodies, so these tables are ready when the constructors call SetType and the
        /// parsers.
        /// </summary>
        private readonly Dictionary<string, LicenseType> typeMap = new Dictionary<string, LicenseType>()
            {
                { "Beta", LicenseType.Beta },
                { LicenseType.UnknownEnterprise.ToString(), LicenseType.Premium },
                { LicenseType.Bonus.ToString(), LicenseType.Bonus },
            };

        #endregion

        /// <summary>
        /// Subscription codes from SubscriptionStatusDto; any other code is logged as an error and
        /// stored as null.
        /// </summary>
        private readonly Dictionary<string, SubscriptionStatus> subscriptionStatusMap = new Dictionary<string, SubscriptionStatus>()
        {
            { SubscriptionStatusDto.CODE_ACTIVE, Sollenix.Commons.Model.License.SubscriptionStatus.Active },
            { SubscriptionStatusDto.CODE_PAST_DUE, Sollenix.Commons.Model.License.SubscriptionStatus.PastDue },
            { SubscriptionStatusDto.CODE_PAUSED, Sollenix.Commons.Model.License.SubscriptionStatus.Paused },
            { SubscriptionStatusDto.CODE_DELETED, Sollenix.Commons.Model.License.SubscriptionStatus.Deleted },
        };

        /// <summary>
        /// Backend application key codes mapped to the ApplicationKeyStatus enum, read only by
        /// SetApplicationKeyStatus.
        /// </summary>
        private readonly Dictionary<string, ApplicationKeyStatus> applicationKeyStatusMap = new Dictionary<string, ApplicationKeyStatus>()
        {
            { ApplicationKeyStatusDto.CODENOTEXIST, Sollenix.Commons.Model.License.ApplicationKeyStatus.NotExists },
            { ApplicationKeyStatusDto.EXPIRED, Sollenix.Commons.Model.License.ApplicationKeyStatus.Expired },
            { ApplicationKeyStatusDto.MAXCOMPUTERS_EXCEED, Sollenix.Commons.Model.License.ApplicationKeyStatus.MaxComputersExceed },
            { ApplicationKeyStatusDto.CODEBLOCKED, Sollenix.Commons.Model.License.ApplicationKeyStatus.Blocked },
            { ApplicationKeyStatusDto.CODEVALID, Sollenix.Commons.Model.License.ApplicationKeyStatus.Valid },
        };

        private void SetType(string dtoLicenseType)
        {
            // For example Bonus gives Bonus, while null or any string not in typeMap gives
            // Standard.
            if (dtoLicenseType != null && typeMap.TryGetValue(dtoLicenseType, out var type))
            {
                this.LicenseType = type;
            }
            else
            {
                this.LicenseType = LicenseType.Standard;
            }
        }

        // MUST WORK FASTER THEN:
        //1. Enum.Parse()
        //2. Enum.IsDefined()
        private LicenseStatus ParseLicenseStatus(string dtoStatus)
        {
            // Matches by exact, case-sensitive string, and null or anything unlisted gives
            // NotExist. Two key-status codes are accepted as well, so one switch parses both the
            // status field and the application key status field.
            switch (dtoStatus)
            {
                case "Active":
                case ApplicationKeyStatusDto.CODEVALID:
                    return LicenseStatus.Active;
                case "Expired":
                    return LicenseStatus.Expired;
                case "Trial":
                    return LicenseStatus.Trial;
                case "WrongKey":
                    return LicenseStatus.WrongKey;
                case "AlreadyActivated":
                case ApplicationKeyStatusDto.MAXCOMPUTERS_EXCEED:
                    return LicenseStatus.AlreadyActivated;
                case "Blocked":
                    return LicenseStatus.Blocked;
                case "BlockedAppId":
                    return LicenseStatus.BlockedAppId;
                default:
                    return LicenseStatus.NotExist;
            }
        }

        private void ParseSubscriptionStatus(string dtoStatus)
        {
            // The caller passes subscriptionStatus.Status, which must be non-null, because
            // TryGetValue throws ArgumentNullException on a null key.
            if (subscriptionStatusMap.TryGetValue(dtoStatus, out var status))
            {
                SubscriptionStatus = status;
            }
            else
            {
                Logger.Error("Error parsing status: Unknown subscription status got: {0}", dtoStatus);
                SubscriptionStatus = null;
            }
        }

        /// <summary>
        /// Builds one line per field in a fixed order, with no trailing newline; LicenseType
        /// appears under the label Outstanding.
        /// </summary>
        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendFormat("ApplicationId: {0}", ApplicationId);
            result.AppendLine();
            result.AppendFormat("ApplicationKey: {0}", ApplicationKey);
            result.AppendLine();
            result.AppendFormat("Status Code: {0}", Status);
            result.AppendLine();
            result.AppendFormat("Expiration Date: {0}", ExpirationDate);
            result.AppendLine();
            result.AppendFormat("LicensePrice: {0}", LicensePrice);
            result.AppendLine();
            result.AppendFormat("DiscountText: {0}", DiscountText);
            result.AppendLine();
            result.AppendFormat("BuyURL: {0}", BuyUrl);
            result.AppendLine();
            result.AppendFormat("ComputerCount: {0}", ComputersCount);
            result.AppendLine();
            result.AppendFormat("MaxComputers: {0}", MaxComputersCount);
            result.AppendLine();
            result.AppendFormat("Outstanding: {0}", LicenseType);
            result.AppendLine();
            result.AppendFormat("TimeUpdate: {0}", TimeUpdated);

            return result.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means an instance of a derived type never equals a LicenseInfo.
            if (obj.GetType() != typeof(LicenseInfo))
            {
                return false;
            }
            return Equals((LicenseInfo)obj);
        }

        private bool Equals(LicenseInfo other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Eleven fields take part. Trial, subscription, email and extension fields do not, so
            // two licenses that differ only there compare equal. Two null ExpirationDate values
            // are equal.
            return Equals(other.ApplicationId, ApplicationId) &&
                Equals(other.ApplicationKey, ApplicationKey) &&
                Equals(other.Status, Status) &&
                other.ExpirationDate.Equals(ExpirationDate) &&
                Equals(other.LicensePrice, LicensePrice) &&
                Equals(other.DiscountText, DiscountText) &&
                Equals(other.BuyUrl, BuyUrl) &&
                other.ComputersCount == ComputersCount &&
                other.MaxComputersCount == MaxComputersCount &&
                Equals(other.LicenseType, LicenseType) &&
                other.TimeUpdated.Equals(TimeUpdated);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines nine of the fields compared in Equals with a multiply-by-397-then-xor
                // step, and overflow wraps inside unchecked. DiscountText and BuyUrl are left out,
                // which still gives equal objects equal hashes.
                int result = (ApplicationId != null ? ApplicationId.GetHashCode() : 0);
                result = (result * 397) ^ (ApplicationKey != null ? ApplicationKey.GetHashCode() : 0);
                result = (result * 397) ^ Status.GetHashCode();
                result = (result * 397) ^ ExpirationDate.GetHashCode();
                result = (result * 397) ^ (LicensePrice != null ? LicensePrice.GetHashCode() : 0);
                result = (result * 397) ^ ComputersCount;
                result = (result * 397) ^ MaxComputersCount;
                result = (result * 397) ^ LicenseType.GetHashCode();
                result = (result * 397) ^ TimeUpdated.GetHashCode();
                return result;
            }
        }

    }
}
