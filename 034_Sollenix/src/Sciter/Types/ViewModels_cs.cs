/*
 * Defines the integer-backed status, setting and error codes used across the Sciter types. Most
 * members carry a Google.Protobuf OriginalName attribute that gives the protobuf enum value name,
 * which protobuf reflection reads in place of the C# member name; a few members have no such
 * attribute. The enums have no behavior and share no state. A serialized message carries each
 * enum's numbers, not its C# names, so renumbering a member changes the meaning of data that is
 * already stored or in transit. Zero is the value produced both by an absent protobuf enum field
 * and by default(T).
 */
using Google.Protobuf.Reflection;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter.Types
{
    /// <summary>
    /// Unknown sits at zero, so an unset category reads as Unknown rather than as MyApps or any
    /// other real group.
    /// </summary>
    public enum ApplicationCategory
    {
        [OriginalName("ApplicationCategory_unknown")] Unknown = 0,
        [OriginalName("ApplicationCategory_my_apps")] MyApps = 1,
        [OriginalName("ApplicationCategory_browsers")] Browsers = 2,
        [OriginalName("ApplicationCategory_other")] Other = 3,
        [OriginalName("ApplicationCategory_system_apps")] SystemApps = 4,
    }

    /// <summary>
    /// Started is separate from the two upgrade outcomes, so a plain start can be told apart from a
    /// start that follows a successful or failed upgrade.
    /// </summary>
    public enum ApplicationReadyStatus
    {
        [OriginalName("ApplicationReadyStatus_unknown")] Unknown = 0,
        [OriginalName("ApplicationReadyStatus_started")] Started = 1,
        [OriginalName("ApplicationReadyStatus_upgrade_successful")] UpgradeSuccessful = 2,
        [OriginalName("ApplicationReadyStatus_upgrade_failed")] UpgradeFailed = 3,
    }

    public enum ApplicationUpdateStatus
    {
        [OriginalName("ApplicationUpdateStatus_unknown")] Unknown = 0,
        [OriginalName("ApplicationUpdateStatus_up_to_date")] UpToDate = 1,
        [OriginalName("ApplicationUpdateStatus_available")] Available = 2,
        [OriginalName("ApplicationUpdateStatus_downloaded")] Downloaded = 3,
        [OriginalName("ApplicationUpdateStatus_failed_to_update")] FailedToUpdate = 4,
        [OriginalName("ApplicationUpdateStatus_failed_to_check")] FailedToCheck = 5,
        /// <summary>
        /// PolicyError and ServiceError have no OriginalName attribute, unlike the members above,
        /// so reflection finds no protobuf name for them; their numbers 6 and 7 continue the
        /// sequence.
        /// </summary>
        PolicyError = 6,
        ServiceError = 7,
    }

    /// <summary>
    /// The values skip 6, jumping from Ipv4Address (5) to SendHttp403Error (7). Casting 6 to this
    /// enum still compiles and yields an unnamed value, because a C# enum accepts any int of its
    /// underlying type.
    /// </summary>
    public enum BlockingMode
    {
        [OriginalName("BlockingMode_unknown")] Unknown = 0,
        [OriginalName("BlockingMode_refused")] Refused = 1,
        [OriginalName("BlockingMode_nxdomain")] Nxdomain = 2,
        [OriginalName("BlockingMode_address")] Address = 3,
        [OriginalName("BlockingMode_unspecified_address")] UnspecifiedAddress = 4,
        [OriginalName("BlockingMode_ipv4_address")] Ipv4Address = 5,
        [OriginalName("BlockingMode_send_http403_error")] SendHttp403Error = 7,
        [OriginalName("BlockingMode_ipv6_address")] Ipv6Address = 8,
    }

    /// <summary>
    /// Unknown (0) and UnknownToken (6) are separate values, so a check that compares only against
    /// Unknown does not match UnknownToken.
    /// </summary>
    public enum BrowserApplicationState
    {
        [OriginalName("BrowserApplicationState_unknown")] Unknown = 0,
        [OriginalName("BrowserApplicationState_not_installed")] NotInstalled = 1,
        [OriginalName("BrowserApplicationState_installed")] Installed = 2,
        [OriginalName("BrowserApplicationState_not_supported")] NotSupported = 3,
        [OriginalName("BrowserApplicationState_enabled")] Enabled = 4,
        [OriginalName("BrowserApplicationState_windows_store")] WindowsStore = 5,
        [OriginalName("BrowserApplicationState_unknown_token")] UnknownToken = 6,
    }

    /// <summary>
    /// Members 1 and 2 split at a specified offset, by packet or by TLS record. Members 3 to 6
    /// place the TLS record split relative to the SNI: at its start, its end, its middle or a
    /// random place.
    /// </summary>
    public enum ClientHelloSplitStrategy
    {
        [OriginalName("ClientHelloSplitStrategy_unknown")] Unknown = 0,
        [OriginalName("ClientHelloSplitStrategy_split_packet_at_specified_offset")] SplitPacketAtSpecifiedOffset = 1,
        [OriginalName("ClientHelloSplitStrategy_split_tls_record_at_specified_offset")] SplitTlsRecordAtSpecifiedOffset = 2,
        [OriginalName("ClientHelloSplitStrategy_split_tls_record_at_start_of_sni")] SplitTlsRecordAtStartOfSni = 3,
        [OriginalName("ClientHelloSplitStrategy_split_tls_record_at_end_of_sni")] SplitTlsRecordAtEndOfSni = 4,
        [OriginalName("ClientHelloSplitStrategy_split_tls_record_at_middle_of_sni")] SplitTlsRecordAtMiddleOfSni = 5,
        [OriginalName("ClientHelloSplitStrategy_split_tls_record_at_random_place_of_sni")] SplitTlsRecordAtRandomPlaceOfSni = 6,
    }

    /// <summary>
    /// Auto names no concrete theme, so any code that needs Dark or Light has to resolve Auto on
    /// its own.
    /// </summary>
    public enum ColorTheme
    {
        [OriginalName("ColorTheme_unknown")] Unknown = 0,
        [OriginalName("ColorTheme_dark")] Dark = 1,
        [OriginalName("ColorTheme_light")] Light = 2,
        [OriginalName("ColorTheme_auto")] Auto = 3,
    }

    /// <summary>
    /// None (1) and Disabled (6) are distinct values, as are Enabled (4) and Failsafe (5). A
    /// comparison matches only the exact member it names.
    /// </summary>
    public enum DnsFallbackMode
    {
        [OriginalName("DnsFallbackMode_unknown")] Unknown = 0,
        [OriginalName("DnsFallbackMode_none")] None = 1,
        [OriginalName("DnsFallbackMode_system")] System = 2,
        [OriginalName("DnsFallbackMode_custom")] Custom = 3,
        [OriginalName("DnsFallbackMode_enabled")] Enabled = 4,
        [OriginalName("DnsFallbackMode_failsafe")] Failsafe = 5,
        [OriginalName("DnsFallbackMode_disabled")] Disabled = 6,
    }

    /// <summary>
    /// Members 2 to 5 share their names with ErrorCode 8 to 11 but not their numbers, so casting
    /// the integer from one enum to the other gives the wrong member. For example,
    /// DnsServerDuplicate is 5 here, but 5 in ErrorCode is NoInternet.
    /// </summary>
    public enum DnsOperationError
    {
        [OriginalName("DnsOperationError_unknown")] Unknown = 0,
        [OriginalName("DnsOperationError_technical_problem")] TechnicalProblem = 1,
        [OriginalName("DnsOperationError_invalid_dns_address")] InvalidDnsAddress = 2,
        [OriginalName("DnsOperationError_invalid_dns_name")] InvalidDnsName = 3,
        [OriginalName("DnsOperationError_unreachable_dns_address")] UnreachableDnsAddress = 4,
        [OriginalName("DnsOperationError_dns_server_duplicate")] DnsServerDuplicate = 5,
    }

    /// <summary>
    /// An unset field reads as Unknown, not as either of the two provider kinds.
    /// </summary>
    public enum DnsProviderType
    {
        [OriginalName("DnsProviderType_unknown")] Unknown = 0,
        [OriginalName("DnsProviderType_sollenix")] Sollenix = 1,
        [OriginalName("DnsProviderType_public")] Public = 2,
    }

    /// <summary>
    /// Each value is a single feature numbered 1 to 7, not a bit flag. For example, Secure (3)
    /// equals UnencryptedDns | AdBlocking, so a server with several features needs a collection of
    /// values rather than one value built with OR.
    /// </summary>
    public enum DnsServerFeature
    {
        [OriginalName("DnsServerFeature_unknown")] Unknown = 0,
        [OriginalName("DnsServerFeature_unencrypted_dns")] UnencryptedDns = 1,
        [OriginalName("DnsServerFeature_ad_blocking")] AdBlocking = 2,
        [OriginalName("DnsServerFeature_secure")] Secure = 3,
        [OriginalName("DnsServerFeature_no_logs")] NoLogs = 4,
        [OriginalName("DnsServerFeature_encryption")] Encryption = 5,
        [OriginalName("DnsServerFeature_adult_content_blocking")] AdultContentBlocking = 6,
        [OriginalName("DnsServerFeature_safe_search")] SafeSearch = 7,
    }

    /// <summary>
    /// An unset field reads as Unknown; each of members 1 to 5 names one transport protocol.
    /// </summary>
    public enum DnsServerProtocol
    {
        [OriginalName("DnsServerProtocol_unknown")] Unknown = 0,
        [OriginalName("DnsServerProtocol_dns")] Dns = 1,
        [OriginalName("DnsServerProtocol_dnscrypt")] Dnscrypt = 2,
        [OriginalName("DnsServerProtocol_doh")] Doh = 3,
        [OriginalName("DnsServerProtocol_dot")] Dot = 4,
        [OriginalName("DnsServerProtocol_doq")] Doq = 5,
    }

    /// <summary>
    /// Unspecified (4) and Auto (5) are distinct from Unknown (0), and only Unknown is what an
    /// unset field or default(DriverType) produces.
    /// </summary>
    public enum DriverType
    {
        [OriginalName("DriverType_unknown")] Unknown = 0,
        [OriginalName("DriverType_tdi")] Tdi = 1,
        [OriginalName("DriverType_wfp")] Wfp = 2,
        [OriginalName("DriverType_sockfilter")] Sockfilter = 3,
        [OriginalName("DriverType_unspecified")] Unspecified = 4,
        [OriginalName("DriverType_auto")] Auto = 5,
        [OriginalName("DriverType_ndis")] Ndis = 6,
    }

    /// <summary>
    /// Unknown at zero covers an unset field, while the other three members each name one kind of
    /// updatable item.
    /// </summary>
    public enum EntityType
    {
        [OriginalName("EntityType_unknown")] Unknown = 0,
        [OriginalName("EntityType_filter")] Filter = 1,
        [OriginalName("EntityType_extension")] Extension = 2,
        [OriginalName("EntityType_browsing_security_database")] BrowsingSecurityDatabase = 3,
    }

    /// <summary>
    /// Unlike the other enums here, zero is UpToDate and Unknown is 4. An unset protobuf field or
    /// default(EntityUpdateStatus) therefore reads as UpToDate, not as an unknown state.
    /// </summary>
    public enum EntityUpdateStatus
    {
        [OriginalName("EntityUpdateStatus_up_to_date")] UpToDate = 0,
        [OriginalName("EntityUpdateStatus_successfully_updated")] SuccessfullyUpdated = 1,
        [OriginalName("EntityUpdateStatus_failed_to_check")] FailedToCheck = 2,
        [OriginalName("EntityUpdateStatus_failed_to_update")] FailedToUpdate = 3,
        [OriginalName("EntityUpdateStatus_unknown")] Unknown = 4,
        [OriginalName("EntityUpdateStatus_disabled")] Disabled = 5,
        /// <summary>
        /// Members 6 to 13 have no OriginalName attribute. Several resemble earlier members, such
        /// as UpdateFailed beside FailedToUpdate and NoUpdates beside UpToDate, but they are
        /// distinct values, so a check for one never matches the other.
        /// </summary>
        NotSupported = 6,
        ServiceError = 7,
        Error = 8,
        Updated = 9,
        InProgress = 10,
        CheckingForUpdatesFailed = 11,
        UpdateFailed = 12,
        NoUpdates = 13,
    }

    /// <summary>
    /// Ok is 1, not 0. An unset code reads as Unknown, so success has to be tested against Ok, not
    /// against zero or default(ErrorCode).
    /// </summary>
    public enum ErrorCode
    {
        [OriginalName("ErrorCode_unknown")] Unknown = 0,
        [OriginalName("ErrorCode_ok")] Ok = 1,
        [OriginalName("ErrorCode_error")] Error = 2,
        [OriginalName("ErrorCode_license_key_wrong")] LicenseKeyWrong = 3,
        [OriginalName("ErrorCode_license_key_cannot_bind")] LicenseKeyCannotBind = 4,
        [OriginalName("ErrorCode_no_internet")] NoInternet = 5,
        [OriginalName("ErrorCode_import_failed")] ImportFailed = 6,
        [OriginalName("ErrorCode_export_failed")] ExportFailed = 7,
        [OriginalName("ErrorCode_invalid_dns_address")] InvalidDnsAddress = 8,
        [OriginalName("ErrorCode_invalid_dns_name")] InvalidDnsName = 9,
        [OriginalName("ErrorCode_unreachable_dns_address")] UnreachableDnsAddress = 10,
        [OriginalName("ErrorCode_dns_server_duplicate")] DnsServerDuplicate = 11,
        [OriginalName("ErrorCode_user_rule_invalid")] UserRuleInvalid = 12,
        [OriginalName("ErrorCode_user_rule_operation_invalid")] UserRuleOperationInvalid = 13,
        [OriginalName("ErrorCode_dns_upstreams_limit")] DnsUpstreamsLimit = 14,
        [OriginalName("ErrorCode_license_deactivated")] LicenseDeactivated = 15,
        [OriginalName("ErrorCode_license_expired")] LicenseExpired = 16,
        [OriginalName("ErrorCode_license_device_limit_reached")] LicenseDeviceLimitReached = 17,
        [OriginalName("ErrorCode_object_with_this_name_already_exists")] ObjectWithThisNameAlreadyExists = 18,
        [OriginalName("ErrorCode_unsupported_feature")] UnsupportedFeature = 19,
        [OriginalName("ErrorCode_parse_error")] ParseError = 20,
        /// <summary>
        /// ExtensionUpdateErrorNotify is the only member of ErrorCode without an OriginalName
        /// attribute.
        /// </summary>
        ExtensionUpdateErrorNotify = 21,
    }

    /// <summary>
    /// Zero is Unknown, so only 1 and 2 name an actual extension kind.
    /// </summary>
    public enum ExtensionType
    {
        [OriginalName("ExtensionType_unknown")] Unknown = 0,
        [OriginalName("ExtensionType_userscript")] Userscript = 1,
        [OriginalName("ExtensionType_userstyle")] Userstyle = 2,
    }

    public enum FeedbackType
    {
        [OriginalName("FeedbackType_unknown")] Unknown = 0,
        [OriginalName("FeedbackType_feature_request")] FeatureRequest = 1,
        [OriginalName("FeedbackType_bug")] Bug = 2,
        [OriginalName("FeedbackType_question")] Question = 3,
    }

    /// <summary>
    /// Zero is None here, not an unknown value, so an unset field reads as None.
    /// </summary>
    public enum FilterEvCertificateMode
    {
        [OriginalName("FilterEvCertificateMode_none")] None = 0,
        [OriginalName("FilterEvCertificateMode_all")] All = 1,
        [OriginalName("FilterEvCertificateMode_selected")] Selected = 2,
    }

    public enum FilterType
    {
        [OriginalName("FilterType_unknown")] Unknown = 0,
        [OriginalName("FilterType_ad_blocker")] AdBlocker = 1,
        [OriginalName("FilterType_dns")] Dns = 2,
    }

    /// <summary>
    /// The member numbers are not hours: Hour1 is 2 and Hour48 is 7. Turning a value into a
    /// duration needs an explicit mapping; for example, Hour12 has the number 5 but stands for 12
    /// hours.
    /// </summary>
    public enum FilterUpdateInterval
    {
        [OriginalName("FilterUpdateInterval_unknown")] Unknown = 0,
        [OriginalName("FilterUpdateInterval_default")] Default = 1,
        [OriginalName("FilterUpdateInterval_hour_1")] Hour1 = 2,
        [OriginalName("FilterUpdateInterval_hour_3")] Hour3 = 3,
        [OriginalName("FilterUpdateInterval_hour_6")] Hour6 = 4,
        [OriginalName("FilterUpdateInterval_hour_12")] Hour12 = 5,
        [OriginalName("FilterUpdateInterval_hour_24")] Hour24 = 6,
        [OriginalName("FilterUpdateInterval_hour_48")] Hour48 = 7,
        [OriginalName("FilterUpdateInterval_disabled")] Disabled = 8,
    }

    /// <summary>
    /// UnknownError (3) and Unknown (0) are distinct values and never compare equal; only Unknown
    /// is the unset default.
    /// </summary>
    public enum IOError
    {
        [OriginalName("IOError_unknown")] Unknown = 0,
        [OriginalName("IOError_file_corrupted")] FileCorrupted = 1,
        [OriginalName("IOError_file_not_accessible")] FileNotAccessible = 2,
        [OriginalName("IOError_unknown_error")] UnknownError = 3,
    }

    /// <summary>
    /// No member has the value 3: the numbering jumps from Expired (2) to WrongKey (4), so an
    /// incoming 3 becomes an unnamed enum value.
    /// </summary>
    public enum LicenseStatus
    {
        [OriginalName("LicenseStatus_unknown")] Unknown = 0,
        [OriginalName("LicenseStatus_active")] Active = 1,
        [OriginalName("LicenseStatus_expired")] Expired = 2,
        [OriginalName("LicenseStatus_wrongKey")] WrongKey = 4,
        [OriginalName("LicenseStatus_alreadyActivated")] AlreadyActivated = 5,
        [OriginalName("LicenseStatus_blocked")] Blocked = 6,
        [OriginalName("LicenseStatus_blockedAppId")] BlockedAppId = 7,
        [OriginalName("LicenseStatus_notExist")] NotExist = 8,
    }

    public enum LicenseType
    {
        [OriginalName("LicenseType_unknown")] Unknown = 0,
        [OriginalName("LicenseType_standard")] Standard = 1,
        [OriginalName("LicenseType_personal")] Personal = 2,
        [OriginalName("LicenseType_bonus")] Bonus = 3,
        [OriginalName("LicenseType_beta")] Beta = 4,
        [OriginalName("LicenseType_family")] Family = 5,
    }

    /// <summary>
    /// Only Debug and Info follow Unknown, with Debug numbered below Info.
    /// </summary>
    public enum LogLevel
    {
        [OriginalName("LogLevel_unknown")] Unknown = 0,
        [OriginalName("LogLevel_debug")] Debug = 1,
        [OriginalName("LogLevel_info")] Info = 2,
    }

    public enum NotifyShownType
    {
        [OriginalName("NotifyShownType_unknown")] Unknown = 0,
        [OriginalName("NotifyShownType_vpn")] Vpn = 1,
        [OriginalName("NotifyShownType_assistant")] Assistant = 2,
        [OriginalName("NotifyShownType_trial")] Trial = 3,
    }

    /// <summary>
    /// TechnicalProblem is the only real error kind, and its number 1 matches
    /// DnsOperationError.TechnicalProblem.
    /// </summary>
    public enum OperationError
    {
        [OriginalName("OperationError_unknown")] Unknown = 0,
        [OriginalName("OperationError_technical_problem")] TechnicalProblem = 1,
    }

    /// <summary>
    /// Zero is Unknown, and each of values 1 to 3 names one processor architecture.
    /// </summary>
    public enum OsArchitecture
    {
        [OriginalName("OsArchitecture_unknown")] Unknown = 0,
        [OriginalName("OsArchitecture_x86")] X86 = 1,
        [OriginalName("OsArchitecture_x64")] X64 = 2,
        [OriginalName("OsArchitecture_arm64")] Arm64 = 3,
    }

    public enum PlatformType
    {
        [OriginalName("PlatformType_unknown")] Unknown = 0,
        [OriginalName("PlatformType_windows")] Windows = 1,
        [OriginalName("PlatformType_mac")] Mac = 2,
    }

    /// <summary>
    /// The numbering skips 7 and 11, with ApplyingSettings at 8 and NoConnection at 12.
    /// Transitional states such as Enabling, Disabling, Restarting and the two stop-related states
    /// sit among the settled ones, so grouping states needs an explicit set of members rather than
    /// a numeric range.
    /// </summary>
    public enum ProtectionState
    {
        [OriginalName("ProtectionState_unknown")] Unknown = 0,
        [OriginalName("ProtectionState_enabled")] Enabled = 1,
        [OriginalName("ProtectionState_enabling")] Enabling = 2,
        [OriginalName("ProtectionState_disabled")] Disabled = 3,
        [OriginalName("ProtectionState_disabling")] Disabling = 4,
        [OriginalName("ProtectionState_error")] Error = 5,
        [OriginalName("ProtectionState_restarting")] Restarting = 6,
        [OriginalName("ProtectionState_applying_settings")] ApplyingSettings = 8,
        [OriginalName("ProtectionState_stop_protection_requested")] StopProtectionRequested = 9,
        [OriginalName("ProtectionState_attempt_to_stop_protection")] AttemptToStopProtection = 10,
        /// <summary>
        /// NoConnection has no OriginalName attribute, unlike the other members of ProtectionState.
        /// </summary>
        NoConnection = 12,
    }

    /// <summary>
    /// Unknown (0) is separate from NoProxy (1), so an unset field does not by itself mean that
    /// proxying is off.
    /// </summary>
    public enum ProxySettingsType
    {
        [OriginalName("ProxySettingsType_unknown")] Unknown = 0,
        [OriginalName("ProxySettingsType_no_proxy")] NoProxy = 1,
        [OriginalName("ProxySettingsType_system_default")] SystemDefault = 2,
        [OriginalName("ProxySettingsType_manual")] Manual = 3,
    }

    /// <summary>
    /// Zero is Http, not an unknown value, so an unset field reads as an HTTP proxy. Socks5 (2) is
    /// numbered before Socks4 (3), so the numbers do not follow version order.
    /// </summary>
    public enum ProxyType
    {
        [OriginalName("ProxyType_http")] Http = 0,
        [OriginalName("ProxyType_https")] Https = 1,
        [OriginalName("ProxyType_socks5")] Socks5 = 2,
        [OriginalName("ProxyType_socks4")] Socks4 = 3,
    }

    /// <summary>
    /// Both the member names and the original names use the RateUsDialogResult prefix rather than
    /// this enum's own name, so the protobuf value names differ from the type name.
    /// </summary>
    public enum RateUsDialogUserChoice
    {
        [OriginalName("RateUsDialogResult_unknown")] RateUsDialogResultUnknown = 0,
        [OriginalName("RateUsDialogResult_skiped_or_canceled")] RateUsDialogResultSkipedOrCanceled = 1,
        [OriginalName("RateUsDialogResult_rated")] RateUsDialogResultRated = 2,
    }

    /// <summary>
    /// Enabled and Disabled reasons are not adjacent. AdblockingEnabled is 4 and AdblockingDisabled
    /// is 7, and the offset is 3 for each of the three blocking pairs, while DnsProtection uses 2
    /// and 3. A disabled reason therefore cannot be derived from an enabled one by adding one.
    /// </summary>
    public enum RestartReason
    {
        [OriginalName("RestartReason_unknown")] Unknown = 0,
        [OriginalName("RestartReason_settingsChanged")] SettingsChanged = 1,
        [OriginalName("RestartReason_dnsProtectionEnabled")] DnsProtectionEnabled = 2,
        [OriginalName("RestartReason_dnsProtectionDisabled")] DnsProtectionDisabled = 3,
        [OriginalName("RestartReason_adblockingEnabled")] AdblockingEnabled = 4,
        [OriginalName("RestartReason_trackingProtectionEnabled")] TrackingProtectionEnabled = 5,
        [OriginalName("RestartReason_annoyancesBlockingEnabled")] AnnoyancesBlockingEnabled = 6,
        [OriginalName("RestartReason_adblockingDisabled")] AdblockingDisabled = 7,
        [OriginalName("RestartReason_trackingProtectionDisabled")] TrackingProtectionDisabled = 8,
        [OriginalName("RestartReason_annoyancesBlockingDisabled")] AnnoyancesBlockingDisabled = 9,
        /// <summary>
        /// Members 10 to 17 describe filtering or adapter conditions rather than a feature being
        /// switched on or off, and their original names use underscores instead of the camel case
        /// used by 1 to 9.
        /// </summary>
        [OriginalName("RestartReason_something_went_wrong_after_applying_settings")] SomethingWentWrongAfterApplyingSettings = 10,
        [OriginalName("RestartReason_adapter_name_was_not_found")] AdapterNameWasNotFound = 11,
        [OriginalName("RestartReason_filtering_needs_to_be_restarted")] FilteringNeedsToBeRestarted = 12,
        [OriginalName("RestartReason_filtering_was_stopped_automatically")] FilteringWasStoppedAutomatically = 13,
        [OriginalName("RestartReason_filtering_didnt_start")] FilteringDidntStart = 14,
        [OriginalName("RestartReason_filtering_didnt_stop")] FilteringDidntStop = 15,
        [OriginalName("RestartReason_adapter_became_not_available")] AdapterBecameNotAvailable = 16,
        [OriginalName("RestartReason_filtering_shutting_down")] FilteringShuttingDown = 17,
    }
}
