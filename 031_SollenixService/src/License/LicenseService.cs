/*
 * Keeps the single current license record for the service. It loads that record lazily from stored
 * preferences and a registry key, reconciles it with the local installation state, and refreshes
 * it from the backend with status or activation requests. The LicenseInfo property is the hub: its
 * getter builds the record on first use, and its setter stores and persists every replacement,
 * both under one lock that is re-entered while loading. GetLicenseInfo turns backend answers into
 * records and hands them to OnLicenseInfoChanged, which records the previous status, stores the
 * new record, publishes change messages and asks filtering to stop or restart. Expired-license
 * discounts are applied whenever a record is built from backend data or as a fresh default.
 */
using System;
using System.Linq;
using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DateTimeProviders;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Client;
using SolleNix.Utils.Common;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.Network;
using Sollenix.Commons.Application;
using Sollenix.Commons.Backend;
using Sollenix.Commons.Backend.Dto;
using Sollenix.Commons.Exceptions;
using Sollenix.Commons.Model.Enums;
using Sollenix.Commons.Model.License;
using Sollenix.Commons.Network;
using Sollenix.Global.Model.License;
using Sollenix.Ipc.Events;
using Sollenix.Service.Authentication;
using Sollenix.Service.Database;
using Sollenix.Service.Filtering;
using Sollenix.Service.FilterListManager;
using Sollenix.Service.Helper;
using Sollenix.Service.Settings;
using Sollenix.Service.Statistic.StatisticsCollectors;
using FilterListManager;
using LicenseStatus = Sollenix.Global.Model.License.LicenseStatus;
using LicenseType = Sollenix.Global.Model.License.LicenseType;
using InternetUtils = Sollenix.Commons.Network.InternetUtils;
using EncodingUtils = SolleNix.Utils.Base.Utils.EncodingUtils;
using InstallationInfo = Sollenix.Domain.State.InstallationInfo;
using TinyMessenger;

namespace Sollenix.Service.License
{
    /// <summary>
    /// ILicenseInfoService implementation
    /// </summary>
    public partial class LicenseService : ILicenseService
    {
        /// <summary>
        /// Backend client for activation, status and reset requests. Every call to it here runs
        /// inside the Internet-availability wrapper, except the one in ResetLicense.
        /// </summary>
        private readonly IBackendClient backendClient;

        /// <summary>
        /// CommunicationService
        /// </summary>
        private readonly ICommunicationService communicationService;

        /// <summary>
        /// PreferencesService
        /// </summary>
        private readonly IPreferencesService preferencesService;

        /// <summary>
        /// AuthenticationService
        /// </summary>
        private readonly IAuthenticationService authenticationService;

        /// <summary>
        /// TinyMessenger messenger
        /// </summary>
        private readonly ITinyMessengerHub messenger;

        /// <summary>
        /// Protection settings service
        /// </summary>
        private readonly IProtectionSettingsService protectionSettingsService;

        /// <summary>
        /// Filter manager
        /// </summary>
        private readonly IFilterManagerStateService filterManagerStateService;

        /// <summary>
        /// Network filtering service
        /// </summary>
        private readonly INetworkFilteringService networkFilteringService;

        /// <summary>
        /// Adblock statistics collector service
        /// </summary>
        private readonly IAdblockStatisticsCollectorService statisticsCollectorService;

        /// <summary>
        /// .ctor
        /// </summary>
        /// <param name="backendClient"></param>
        /// <param name="preferencesService"></param>
        /// <param name="protectionSettingsService"></param>
        /// <param name="communicationService"></param>
        /// <param name="authenticationService"></param>
        /// <param name="hub"></param>
        /// <param name="filterManagerStateService"></param>
        /// <param name="networkFilteringService"></param>
        /// <param name="statisticsCollectorService"></param>
        public LicenseService(IBackendClient backendClient, IPreferencesService preferencesService, IProtectionSettingsService protectionSettingsService,
            ICommunicationService communicationService, IAuthenticationService authenticationService, ITinyMessengerHub hub, IFilterManagerStateService filterManagerStateService,
            INetworkFilteringService networkFilteringService, IAdblockStatisticsCollectorService statisticsCollectorService)
        {
            // The constructor only stores dependencies and loads nothing. The license record is
            // first built when LicenseInfo is read.
            Logger.InfoStartCreating(this);

            this.backendClient = backendClient;
            this.preferencesService = preferencesService;
            this.protectionSettingsService = protectionSettingsService;
            this.communicationService = communicationService;
            this.authenticationService = authenticationService;
            this.messenger = hub;
            this.filterManagerStateService = filterManagerStateService;
            this.networkFilteringService = networkFilteringService;
            this.statisticsCollectorService = statisticsCollectorService;

            Logger.InfoCompleteCreating(this);
        }

        /// <summary>
        /// Lock object
        /// </summary>
        private readonly object lockObject = new();

        /// <summary>
        /// Registry key with license key
        /// </summary>
        private const string KEY_NAME = "LicenseKey";

        /// <summary>
        /// Trial period in days
        /// </summary>
        private const int TRIAL_DAYS = 14;

        /// <summary>
        /// Minimum number of days since expiration before a discount is applied
        /// </summary>
        private const int MIN_LICENSE_EXPIRED_DAYS = 3;

        /// <summary>
        /// Useful ads filter identifier
        /// </summary>
        private const int USEFUL_ADS_FILTER_ID = 10;

        /// <summary>
        /// Path to key
        /// </summary>
        private readonly string keyFolder = RegistryConstants.HKLM_SOFTWARE_KEY + Constants.HS;

        /// <summary>
        /// Internet connection check key
        /// </summary>
        private static readonly string hash =
            EncodingUtils.GetMd5Hash(ApplicationUtils.ProductVersion + Constants.ANTI_INJECTION);

        /// <summary>
        /// Indicates whether internet available
        /// </summary>
        private static bool InternetAvailable { get; set; }

        /// <summary>
        /// Accepted license key statuses
        /// </summary>
        private static readonly ApplicationKeyStatus[] RESET_STATUSES =
        {
            ApplicationKeyStatus.LicenseKeyResetted
        };

        /// <summary>
        /// License info
        /// </summary>
        private LicenseInfo licenseInfo;

        #region Public properties, methods, events

        /// <summary>
        /// Gets or sets LicenseInfo
        /// </summary>
        public LicenseInfo LicenseInfo
        {
            get
            {
                // Loading may make backend calls while this lock is held. Nested reads of
                // LicenseInfo and the lock in GetStatusRequest re-enter it on the same thread,
                // which a C# lock allows.
                lock (this.lockObject)
                {
                    // Returns the cached record once it is set, otherwise loads it. Null comes
                    // back if loading throws, which is why CheckLicenseStatus reads the key with
                    // ?.
                    return this.GetLicenseInfoInternal();
                }
            }
            set
            {
                lock (this.lockObject)
                {
                    // Every assignment, including null, replaces the cached record. SetLicenseInfo
                    // may blank the registry key and always saves to preferences, so this setter
                    // has persistent side effects.
                    SetLicenseInfo(value);
                }
            }
        }

        /// <summary>
        /// Previous license status
        /// </summary>
        public LicenseStatus PreviousStatus { get; set; }

        /// <summary>
        /// Checks license status
        /// </summary>
        public void CheckLicenseStatus()
        {
            try
            {
                Logger.InfoBeforeCall();
                // The first read here may itself load and refresh the record. The current key,
                // possibly null, is then sent with a status request.
                var licenseKey = LicenseInfo?.ApplicationKey;

                // If no request result is available, the record is simply left unchanged; that
                // case does not throw.
                CheckLicenseStatusInternal(licenseKey);
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so callers still see backend errors.
                Logger.Error("[LicenseService.CheckLicenseStatus]: Error: {0}", ex);
                throw;
            }
            finally
            {
                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Gets application status from license backend
        /// </summary>
        /// <param name="licenseKey">License key</param>
        /// <returns>Application status</returns>
        private ApplicationStatusDto GetApplicationStatus(string licenseKey)
        {
            // Uses the activation endpoint, not the status endpoint. EnterLicenseKey passes this
            // method so a newly typed key is activated, while routine checks pass SendStatus.
            var request = GetStatusRequest(licenseKey);
            return backendClient.Activate(request);
        }

        /// <summary>
        /// Enters license key an updates license for application.
        /// </summary>
        /// <param name="licenseKey">License key</param>
        public void EnterLicenseKey(string licenseKey)
        {
            try
            {
                Logger.Verbose("[LicenseService.EnterLicenseKey]: Entering licenseKey. Starting enter license key.");

                // Null here only arises when the wrapper yields no DTO, so it is reported as
                // NoInternetException.
                var licenseInfo = GetLicenseInfo(licenseKey, GetApplicationStatus);

                if (licenseInfo == null)
                {
                    throw new NoInternetException();
                }

                // Validation runs before OnLicenseInfoChanged. A rejected key throws
                // WrongLicenseKeyException and never replaces or persists the current record.
                ValidateLicenseKeyStatus(licenseInfo);

                OnLicenseInfoChanged(licenseInfo);
                // The e-mail is copied only after the record is stored. If anything above throws,
                // the e-mail keeps its old value.
                authenticationService.UserEmail = licenseInfo.UserEmail;

                Logger.Verbose("[LicenseService.EnterLicenseKey]: LicenseKey is saved and valid.");
            }
            catch (Exception ex)
            {
                Logger.Error("[LicenseService.EnterLicenseKey]: An error occurred while entering licenseKey: \n{0}", ex);
                throw;
            }
        }

        /// <summary>
        /// Validates new license key
        /// </summary>
        /// <param name="info">New license info</param>
        /// <exception cref="WrongLicenseKeyException">If new license key is invalid</exception>
        private static void ValidateLicenseKeyStatus(LicenseInfo info)
        {
            // RESET_STATUSES holds one value, LicenseKeyResetted, and only that status passes. Any
            // other status throws, including a missing one, which is reported as Undefined.
            if (info.ApplicationKeyStatus.HasValue &&
                RESET_STATUSES.Contains(info.ApplicationKeyStatus.Value))
            {
                return;
            }

            var status = info.ApplicationKeyStatus ?? ApplicationKeyStatus.Undefined;
            Logger.Error(
                "[LicenseService.SendStatus]: Received status has wrong license key status '{0}'",
                status);
            throw new WrongLicenseKeyException(status);
        }

        /// <summary>
        /// Method gets affiliateId
        /// </summary>
        /// <returns>AffiliateId</returns>
        public string GetAffiliateId()
        {
            // Returns the installation-wide value held by InstallationInfo.Instance, not a value
            // from the license record.
            return InstallationInfo.Instance.AffiliateId;
        }

        /// <summary>
        /// Gets application Id
        /// </summary>
        /// <returns>Application Id</returns>
        public string GetApplicationId()
        {
            // This is the installation's id and can differ from LicenseInfo.ApplicationId.
            // UpdateLicenseInfo copies it into a stored record on load, and FillPendingLicenseInfo
            // replaces it with a new one.
            return InstallationInfo.Instance.ApplicationId;
        }

        /// <summary>
        /// Resets local and remote license
        /// </summary>
        public void ResetLicense()
        {
            try
            {
                Logger.Verbose("[LicenseService.ResetLicense]: Start resetting local and remote license");

                lock (this.lockObject)
                {
                    // LicenseInfo is read through the property, re-entering the lock, and is
                    // loaded first if no record exists yet. The remote reset runs before the local
                    // key is cleared, so a throwing backend call leaves local state untouched.
                    backendClient.ResetLicense(LicenseInfo.ApplicationId);
                    // The key is cleared on the cached object directly, bypassing the setter, so
                    // nothing is persisted here. The status check below stores whatever the
                    // backend returns.
                    licenseInfo.ApplicationKey = null;
                    authenticationService.UserEmail = string.Empty;
                }

                // Runs outside the lock and sends a status request with no key. Without a result,
                // the cached record keeps its cleared key, unpersisted.
                CheckLicenseStatusInternal(null);

                Logger.Verbose("[LicenseService.ResetLicense]: Local and remote license was resetted");
            }
            catch (Exception ex)
            {
                Logger.Error("[LicenseService.ResetLicense]: Error: {0}", ex);
                throw;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Gets license info from cloud if necessary
        /// </summary>
        /// <param name="licenseInfo">License info</param>
        /// <returns>License info</returns>
        private LicenseInfo FillPendingLicenseInfo(LicenseInfo licenseInfo)
        {
            // Only Pending records are reworked; every other status passes through unchanged.
            if (licenseInfo.Status != LicenseStatus.Pending)
            {
                return licenseInfo;
            }

            // The unchanged record is passed as the wrapper's second argument. This is the same
            // role default(ApplicationStatusDto) plays in GetLicenseInfo, where a null result is
            // read as no Internet.
            return InternetCheckingHelper
                .TryIfInternetAvailableWrapper(() =>
                {
                    Logger.Verbose(
                        "[LicenseService.FillPendingLicenseInfo]: License status is '{0}'. " +
                        "Resetting installationInfo's ApplicationId and try send status request",
                        LicenseStatus.Pending);
                    // A fresh application id is generated in the "N" format (32 hex digits, no
                    // hyphens). The installation is then marked expired, and both values are saved
                    // to files before the request is sent.
                    InstallationInfo.Instance.ApplicationId = Guid.NewGuid().ToString("N");
                    InstallationInfo.Instance.IsExpired = true;
                    InstallationInfo.SaveToFiles(InstallationInfo.Instance);

                    // The request carries no license key. The new record is built by
                    // GetLicenseInfo(ApplicationStatusDto), which takes ApplicationId from the
                    // current LicenseInfo.
                    var applicationStatus = backendClient.SendStatus(GetStatusRequest());
                    licenseInfo = GetLicenseInfo(applicationStatus);
                    // Expiration is stamped with the current time, whatever date the backend
                    // returned.
                    licenseInfo.ExpirationDate = DateTime.Now;

                    return licenseInfo;
                }, licenseInfo);
        }

        /// <summary>
        /// Update license info from backend
        /// </summary>
        /// <param name="licenseKey">License key</param>
        private void CheckLicenseStatusInternal(string licenseKey)
        {
            // A null result is still handed to OnLicenseInfoChanged. That method ignores it but
            // still runs CheckInternet in its finally block.
            var licenseInfo = GetLicenseInfo(licenseKey, SendStatus);
            OnLicenseInfoChanged(licenseInfo);

            if (licenseInfo == null)
            {
                Logger.Info("[LicenseService.UpdateLicenseInfo]: License info could not be found");
                return;
            }

            // The e-mail is synced only when a new record was obtained.
            authenticationService.UserEmail = licenseInfo.UserEmail;
        }

        /// <summary>
        /// Sends status and updates license info
        /// </summary>
        /// <param name="licenseKey">License key</param>
        /// <returns>Application status info</returns>
        private ApplicationStatusDto SendStatus(string licenseKey)
        {
            var request = GetStatusRequest(licenseKey);
            return backendClient.SendStatus(request);
        }

        /// <summary>
        /// Gets license info
        /// </summary>
        /// <param name="licenseKey">License key</param>
        /// <param name="func">Returns application status info</param>
        /// <returns>License info</returns>
        private LicenseInfo GetLicenseInfo(string licenseKey, Func<string, ApplicationStatusDto> func)
        {
            Logger.Verbose("[LicenseService.GetLicenseInfo]: GetLicenseInfoInternal");

            // func is either SendStatus or GetApplicationStatus. With
            // default(ApplicationStatusDto) as the wrapper's alternative, a null DTO is the only
            // sign that no request result is available.
            var applicationStatus = InternetCheckingHelper
                .TryIfInternetAvailableWrapper(() => func(licenseKey), default(ApplicationStatusDto));
            if (applicationStatus == null)
            {
                Logger.Info("[LicenseService.GetLicenseInfo]: Internet is not available");
                return null;
            }

            var licenseInfo = GetLicenseInfo(applicationStatus);

            // If license key returned null but user has it - use user's one.
            if (licenseInfo.ApplicationKey == null && !string.IsNullOrEmpty(licenseKey))
            {
                licenseInfo.ApplicationKey = licenseKey;
            }

            // A Pending record is replaced here by the result of a second, key-less status
            // request. The returned record may therefore come from a different backend call than
            // func.
            licenseInfo = FillPendingLicenseInfo(licenseInfo);

            Logger.Verbose("[LicenseService.GetLicenseInfo]: End GetLicenseInfoInternal");
            // TimeUpdated is set after any Pending rework, so it marks the last backend exchange.
            licenseInfo.TimeUpdated = DateTime.Now;

            return licenseInfo;
        }

        /// <summary>
        /// License info changed event handler
        /// </summary>
        /// <param name="newLicenseInfo">New license info</param>
        private void OnLicenseInfoChanged(LicenseInfo newLicenseInfo)
        {
            try
            {
                Logger.InfoBeforeCall();

                if (newLicenseInfo == null)
                {
                    Logger.Info("[LicenseService.OnLicenseInfoChanged]: newLicenseInfo is null");
                    return;
                }

                // The outgoing status is captured before the swap. OnLicenseInfoChange compares it
                // with the new status to decide whether to stop or restart filtering.
                PreviousStatus = LicenseInfo.Status;

                // Goes through the property, so the new record is persisted before any subscriber
                // sees the message.
                LicenseInfo = newLicenseInfo;

                var message = new ServiceLicenseInfoChangedMessage(LicenseInfo);
                // In-process subscribers hear first, then filtering is stopped or restarted, and
                // only then does communicationService publish. An exception in an earlier step
                // skips the later ones but not the finally block.
                messenger.Publish(message);

                OnLicenseInfoChange();

                communicationService.Publish(message);
            }
            finally
            {
                // Runs even for a null record or after an exception.
                CheckInternet();
                Logger.InfoAfterCall();
            }
        }

        /// <summary>
        /// Checks if Internet is available
        /// </summary>
        private void CheckInternet()
        {
            // InternetAvailable is static. After the first call the flag stays true, so later
            // calls return here without calling InternetUtils.SetInit again.
            if (InternetAvailable)
            {
                return;
            }

            InternetAvailable = true;
            // hash is computed once per process from the product version and a constant, and is
            // only passed on here.
            InternetUtils.SetInit(hash);
        }

        /// <summary>
        /// Gets license info for registered user
        /// </summary>
        /// <param name="licenseKey">License key</param>
        /// <returns>Completed license info</returns>
        private LicenseInfo GetRegisteredLicenseInfo(string licenseKey)
        {
            Logger.Verbose("[LicenseService.GetRegisteredLicenseInfo]: Start GetRegisteredLicenseInfo");

            // Builds a local record without contacting the backend. GetLicenseInfoInternal uses it
            // when preferences hold no record.
            var isExpired = InstallationInfo.Instance.IsExpired;

            // An installation not marked expired gets a Trial record ending TRIAL_DAYS (14) days
            // from now; built at noon, it expires at noon fourteen days later. An expired
            // installation gets Expired with expiration set to now. Both use LicenseType.TrialNew
            // and one computer.
            var newLicenseInfo = new LicenseInfo
            {
                ApplicationId = InstallationInfo.Instance.ApplicationId,
                Status = isExpired
                    ? LicenseStatus.Expired
                    : LicenseStatus.Trial,
                ExpirationDate = isExpired
                    ? DateTimeUtils.Now
                    : DateTimeUtils.Now.AddDays(TRIAL_DAYS),
                TimeUpdated = DateTimeUtils.Now,
                ApplicationKey = licenseKey,
                ComputersCount = 1,
                MaxComputersCount = 1,
                LicensePrice = null,
                DiscountText = null,
                LicenseType = LicenseType.TrialNew,
                TrialStatus = default
            };

            // For a just-built Expired record, about zero days have elapsed, which is below
            // MIN_LICENSE_EXPIRED_DAYS, so no discount is set.
            UpdateExpiredLicenseDiscount(newLicenseInfo);

            return newLicenseInfo;
        }

        /// <summary>
        /// Updates license info
        /// </summary>
        /// <param name="licenseInfo">License info</param>
        /// <param name="licenseKey">License key</param>
        /// <returns>True whether need to save (update) license info</returns>
        private bool UpdateLicenseInfo(LicenseInfo licenseInfo, string licenseKey)
        {
            Logger.Verbose("[LicenseService.UpdateLicenseInfo]: UpdateLicenseInfo start");
            // Returns true when the stored record must be saved. That happens when its
            // ApplicationId differs from the installation's, when a non-empty registry key differs
            // from its key, or when an Active or Trial license has passed its expiration date.
            var isSave = false;

            if (licenseInfo.ApplicationId != InstallationInfo.Instance.ApplicationId)
            {
                Logger.Verbose(
                    "[LicenseService.UpdateLicenseInfo]: ApplicationId is new. Reset local SolleNixId and set new license.");

                licenseInfo.ApplicationId = InstallationInfo.Instance.ApplicationId;
                isSave = true;
            }

            var isKeyChanged = false;
            // An empty or null registry key never overrides the stored key. The id and key checks
            // both run before returning, so both changes can apply in one pass.
            if (!string.IsNullOrEmpty(licenseKey) && licenseInfo.ApplicationKey != licenseKey)
            {
                Logger.Verbose(
                    "[LicenseService.UpdateLicenseInfo]: licenseKey is changed. Reset local license and set new license.");
                licenseInfo.ApplicationKey = licenseKey;
                isKeyChanged = true;
            }

            if (isSave || isKeyChanged)
            {
                // An id or key change returns before the expiry check, so status is not
                // re-evaluated on that pass. PostUpdateLicenseInfo then refreshes from the
                // backend.
                return true;
            }

            var curStatus = licenseInfo.Status;

            // Only Active and Trial licences can be moved to Expired here; other statuses
            // are kept as stored.
            if (curStatus is not (LicenseStatus.Active or LicenseStatus.Trial))
            {
                return false;
            }

            var isExpirationDateMissing = licenseInfo.ExpirationDate == null;
            // A Trial record whose expiration was one hour ago fails this test, becomes Expired
            // and returns true. One expiring an hour from now, or one with no date, is kept and
            // returns false.
            if (isExpirationDateMissing || licenseInfo.ExpirationDate >= DateTimeUtils.Now)
            {
                Logger.Verbose("[LicenseService.UpdateLicenseInfo]: Expiration date missing={0}, expiration date={1}. Expired=false",
                    isExpirationDateMissing, licenseInfo.ExpirationDate);
                return false;
            }

            licenseInfo.Status = LicenseStatus.Expired;

            return true;
        }

        /// <summary>
        /// Gets status request with updated license info
        /// </summary>
        /// <param name="licenseKey">License key</param>
        /// <returns>Status request DTO</returns>
        private StatusRequest GetStatusRequest(string licenseKey = null)
        {
            var customFilteringState =
                filterManagerStateService.GetFilterSubscription(USEFUL_ADS_FILTER_ID, FilterListType.Default);
            // A missing subscription counts as Useful ads disabled.
            var isUsefulAdsEnabled = customFilteringState?.IsEnabled ?? false;

            // The lock guards reads of the current record, and reading this.LicenseInfo may load
            // it first.
            lock (this.lockObject)
            {
                // The application id and expired flag come from the current record, while coupon,
                // affiliate and installer data come from InstallationInfo. Missing
                // ProtectionSettings report parental control and anonymous statistics as off.
                // Protection counts as enabled only when filtering status is Started, and
                // licenseKey defaults to null.
                var statusRequest = new StatusRequest
                {
                    ApplicationId = this.LicenseInfo.ApplicationId,
                    LicenseKey = licenseKey,
                    AppVersion = ApplicationUtils.ProductVersion,
                    CouponId = InstallationInfo.Instance.CouponId,
                    Expired = this.LicenseInfo.IsExpired,
                    InstallerProcessChain = InstallationInfo.Instance.InstallerProcessChain,
                    AffiliateId = InstallationInfo.Instance.AffiliateId,
                    IsParentalControlEnabled = this.protectionSettingsService.ProtectionSettings?.IsParentalControlEnabled ?? false,
                    IsUsefulAdsEnabled = isUsefulAdsEnabled,
                    SendAnonymousStatistics = this.protectionSettingsService.ProtectionSettings?.IsAnonymousStatisticEnabled ?? false,
                    IsProtectionEnabled = networkFilteringService?.Status == FilteringStatus.Started
                };

                return statusRequest;
            }
        }

        /// <summary>
        /// Gets license info
        /// Implementation.
        /// Also checks key change and refresh license if key changed
        /// </summary>
        /// <returns>License info</returns>
        private LicenseInfo GetLicenseInfoInternal()
        {
            try
            {
                // If licenseInfo already is set - return.
                if (licenseInfo != null)
                {
                    return licenseInfo;
                }

                Logger.Verbose("[LicenseService.Init]: Start get licenseInfo");

                #region Get and check SolleNixKey

                // A valid registry key is handed to UpdateLicenseInfo, where a non-empty value
                // different from the stored key replaces it. An invalid value is treated as
                // absent.
                var sollenixKey = SolleNix.Utils.Base.Utils.RegistryUtils.GetValue<string>(
                    this.keyFolder,
                    KEY_NAME,
                    null);

                if (!LicenseHelper.IsValidLicenseKey(sollenixKey))
                {
                    Logger.Verbose("[LicenseService.GetLicenseInfoInternal]: " +
                                   "Local license key is not found in registry. Use default license key.");
                    sollenixKey = null;
                }

                #endregion

                #region Get LicenseInfo

                var localLicenseInfo = preferencesService.GetLicenseInfo();
                // With no stored record, a local default is built, stored through the setter, then
                // refreshed from the backend at once. The setter must run first because the status
                // request and GetLicenseInfo(ApplicationStatusDto) read LicenseInfo; with the
                // field still null, those reads would start this load again.
                if (localLicenseInfo == default(LicenseInfo))
                {
                    Logger.Verbose("[LicenseService.GetLicenseInfoInternal]: local license info is null");
                    var newLicenseInfo = GetRegisteredLicenseInfo(sollenixKey);
                    this.LicenseInfo = newLicenseInfo;
                    CheckLicenseStatusInternal(this.LicenseInfo.ApplicationKey);

                    // Returns the field, which the refresh may have replaced with the backend's
                    // record.
                    return this.licenseInfo;
                }

                // Status is captured before UpdateLicenseInfo can mark the record Expired, so
                // PostUpdateLicenseInfo can recognise an expiry made on this pass.
                var previousStatus = localLicenseInfo.Status;

                if (!UpdateLicenseInfo(localLicenseInfo, sollenixKey))
                {
                    // Nothing changed, so the stored record is cached as is, without persisting it
                    // or contacting the backend.
                    licenseInfo = localLicenseInfo;

                    return licenseInfo;
                }

                PostUpdateLicenseInfo(localLicenseInfo, previousStatus);

                return licenseInfo;

                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed and null is returned. If the field was set before the
                // failure, later reads return it; otherwise they retry the load.
                Logger.Error("[LicenseService.Init]: Error when get licenseInfo. Exception: {0}", ex);
            }

            return null;
        }

        /// <summary>
        /// Posts license info update
        /// </summary>
        /// <param name="localLicenseInfo">Local license info</param>
        /// <param name="previousStatus">Previous license status</param>
        private void PostUpdateLicenseInfo(LicenseInfo localLicenseInfo, LicenseStatus previousStatus)
        {
            Logger.Verbose("[LicenseService.PostGetProtectionLicenseInfo]: PostGetProtectionLicenseInfo start.");

            // True only when UpdateLicenseInfo moved an Active or Trial record to Expired on this
            // pass.
            var isNewlyExpired = previousStatus != LicenseStatus.Expired &&
                                 localLicenseInfo.Status == LicenseStatus.Expired;

            // Stores and persists the updated record before the backend refresh, which reads it to
            // build the request.
            LicenseInfo = localLicenseInfo;

            CheckLicenseStatusInternal(localLicenseInfo.ApplicationKey);

            // If the backend answered, OnLicenseInfoChanged replaced the field with a new object.
            // The same reference means no new record was stored, for example without Internet.
            var isNewLicenseInfo = !ReferenceEquals(this.licenseInfo, localLicenseInfo);

            // Example: a stored Trial past its date becomes Expired locally. If the backend
            // answers, its record stands; if not, the status is set back to Trial below, so expiry
            // is not applied from the local clock alone.
            if (!isNewlyExpired || isNewLicenseInfo)
            {
                return;
            }

            Logger.Warn("[LicenseService.PostGetProtectionLicenseInfo]: "
                        + "License is not valid. Set status to previous {0}",
                previousStatus);

            localLicenseInfo.Status = previousStatus;
            // Reassigning persists the restored status. The expiration date stays in the past, so
            // a later load from preferences repeats the same check.
            LicenseInfo = localLicenseInfo;
        }

        /// <summary>
        /// Gets license info for newly installed software
        /// </summary>
        /// <param name="applicationStatus">Application status</param>
        /// <returns>Completed license info</returns>
        private LicenseInfo GetLicenseInfo(ApplicationStatusDto applicationStatus)
        {
            // The current record goes to the constructor, and its ApplicationId overrides whatever
            // the constructor set, so refreshed records keep the local id. Reading LicenseInfo
            // here needs a current record; during loading it has already been set.
            var licenseInfo = new LicenseInfo(applicationStatus, LicenseInfo)
            {
                ApplicationId = LicenseInfo.ApplicationId
            };

            UpdateExpiredLicenseDiscount(licenseInfo);

            return licenseInfo;
        }

        /// <summary>
        /// Sets license info
        /// </summary>
        /// <param name="licenseInfo">New license info</param>
        internal void SetLicenseInfo(LicenseInfo licenseInfo)
        {
            // Null is accepted: the field is cleared and null is passed on to preferences.
            Logger.Verbose("[LicenseService.SetLicenseInfo]: License status: {0}, Expiration date: {1}",
                licenseInfo?.Status, licenseInfo?.ExpirationDate);
            this.licenseInfo = licenseInfo;

            // The registry value is blanked, not deleted, and only when both keys are non-empty
            // and differ. A record without a key leaves the registry untouched.
            var savedKey = SolleNix.Utils.Base.Utils.RegistryUtils.GetValue<string>(
                this.keyFolder,
                KEY_NAME,
                null);

            // if license key was changed - clear savedKey
            if (!string.IsNullOrEmpty(savedKey) &&
                this.licenseInfo != null &&
                !string.IsNullOrEmpty(this.licenseInfo.ApplicationKey) &&
                savedKey != this.licenseInfo.ApplicationKey)
            {
                Logger.Verbose("[LicenseService.OnLicenseInfoChanged]: Saved key has changed, reset key");
                SolleNix.Utils.Base.Utils.RegistryUtils.SetValue(
                    this.keyFolder,
                    KEY_NAME,
                    string.Empty);
            }

            // Persists on every call, whether or not the key changed.
            preferencesService.SaveLicenseInfo(licenseInfo);
        }

        /// <summary>
        /// Sets a discount for a license that has been expired for some time
        /// </summary>
        /// <param name="info">License info</param>
        internal void UpdateExpiredLicenseDiscount(LicenseInfo info)
        {
            // A discount needs started statistics collection, an expired license with a real
            // expiration date, and at least MIN_LICENSE_EXPIRED_DAYS (3) days since that date.
            var statisticsCollectionStartDate = this.statisticsCollectorService.StatisticsCollectionStartDate;
            if (statisticsCollectionStartDate == default)
            {
                Logger.Verbose("[LicenseService.UpdateExpiredLicenseDiscount]: Statistics collection start date is not set");
                return;
            }

            if (!info.IsExpired)
            {
                Logger.Verbose("[LicenseService.UpdateExpiredLicenseDiscount]: License is not expired yet");
                return;
            }

            var expirationDate = info.ExpirationDate;
            if (expirationDate == null || expirationDate.Value == default)
            {
                Logger.Verbose("[LicenseService.UpdateExpiredLicenseDiscount]: Expiration date is default");
                return;
            }

            // Days are fractional. Expired 2.5 days ago gives 2.5 < 3 and no discount; expired 4
            // days ago gives a 20% discount.
            var expiredDays = (DateTimeUtils.Now - expirationDate.Value).TotalDays;
            if (expiredDays < MIN_LICENSE_EXPIRED_DAYS)
            {
                Logger.Verbose(
                    "[LicenseService.UpdateExpiredLicenseDiscount]: License has been expired {0} days ago, less than {1} days",
                    expiredDays, MIN_LICENSE_EXPIRED_DAYS);
                return;
            }

            // A record with a non-default TrialStatus gets LongTrialEndDiscountPercent, and any
            // other gets LicenseEndDiscountPercent. Each call sets only one of them and clears
            // neither.
            if (info.TrialStatus != default)
            {
                info.LongTrialEndDiscountPercent = 20;
                Logger.Verbose("[LicenseService.UpdateExpiredLicenseDiscount]: Trial has been expired. Setting {0}% discount", 20d);
                return;
            }

            info.LicenseEndDiscountPercent = 20;
            Logger.Verbose("[LicenseService.UpdateExpiredLicenseDiscount]: License has been expired. Setting {0}% discount", 20d);
        }

        /// <summary>
        /// Starts or stops filtering depending on how the license status has changed.
        /// </summary>
        private void OnLicenseInfoChange()
        {
            // Checked against the status captured before the swap in OnLicenseInfoChanged;
            // LicenseHelper decides which statuses count as blocked.
            var isBlocked = LicenseHelper.IsLicenseBlocked(this.PreviousStatus);

            // The `or` pattern applies only to PreviousStatus, so this means expired now and
            // Active or Trial before.
            if (LicenseInfo.IsExpired &&
                this.PreviousStatus is LicenseStatus.Active or LicenseStatus.Trial)
            {
                Logger.Verbose("[LicenseService.OnLicenseInfoChange]: Going to freemium, post message");
                // Just received an expire status.
                this.messenger.PublishAsync(new ForcedFilteringStopMessage(true));

                // Returning here keeps a stop and a start from both being posted for the same
                // change.
                return;
            }

            // Define whether the trial has become active after a blocked status
            var isTrialAfterBlock = isBlocked && LicenseInfo.Status == LicenseStatus.Trial;
            // Filtering restarts only for Active after Trial, Active or a trial after a
            // blocked status; every other change leaves filtering as it is.
            if ((LicenseInfo.Status != LicenseStatus.Active
                 || (!isBlocked && this.PreviousStatus != LicenseStatus.Trial)) && !isTrialAfterBlock)
            {
                // Example: Trial before and Active now skips this return whatever isBlocked is, so
                // filtering restarts. Active before and Trial now restarts only if Active counts
                // as blocked, provided the expiry check above did not already return.
                return;
            }

            Logger.Verbose("[LicenseService.OnLicenseInfoChange]: Restarting filtering & re-enabling services. Post message");
            // Posted with PublishAsync, like the stop message, so listeners may run after this
            // method returns.
            this.messenger.PublishAsync(new ForcedFilteringStartMessage());
        }
        #endregion
    }
}
