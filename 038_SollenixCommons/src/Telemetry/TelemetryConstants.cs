namespace Sollenix.Commons.Telemetry
{
    /// <summary>
    /// Constants for telemetry service.
    /// </summary>
    public static class TelemetryConstants
    {
        /// <summary>
        /// Available chars for telemetry key.
        /// Key consists of hex-numbers string.
        /// </summary>
        public const string TELEMETRY_KEY_AVAILABLE_CHARS = "abcdef123456789";

        /// <summary>
        /// Telemetry key max size.
        /// </summary>
        public const int TELEMETRY_KEY_MAX_SIZE = 8;

        /// <summary>
        /// Theme light.
        /// </summary>
        public const string THEME_LIGHT = "LIGHT";

        /// <summary>
        /// Theme dark.
        /// </summary>
        public const string THEME_DARK = "DARK";

        /// <summary>
        /// Theme system light.
        /// </summary>
        public const string THEME_SYSTEM_LIGHT = "SYSTEM_LIGHT";

        /// <summary>
        /// Theme system dark.
        /// </summary>
        public const string THEME_SYSTEM_DARK = "SYSTEM_DARK";

        /// <summary>
        /// Home screen.
        /// </summary>
        public const string PAGE_VIEW_HOME_SCREEN = "home_screen";

        /// <summary>
        /// About screen.
        /// </summary>
        public const string PAGE_VIEW_ABOUT_SCREEN  = "about_screen";

        /// <summary>
        /// General settings screen.
        /// </summary>
        public const string PAGE_VIEW_GENERAL_SETTINGS_SCREEN  = "general_settings_screen";

        /// <summary>
        /// Filter editor user rules screen.
        /// </summary>
        public const string PAGE_VIEW_FILTER_EDITOR_USER_RULES_SCREEN = "filter_editor_user_rules";

        /// <summary>
        /// Filtering log screen.
        /// </summary>
        public const string PAGE_VIEW_FILTERING_LOG_SCREEN = "filtering_log";

        /// <summary>
        /// Tracking protection screen.
        /// </summary>
        public const string PAGE_VIEW_TRACKING_PROTECTION_SCREEN = "tracking_protection_screen";

        /// <summary>
        /// Browsing security screen.
        /// </summary>
        public const string PAGE_VIEW_BROWSING_SECURITY_SCREEN = "browsing_security_screen";

        /// <summary>
        /// DNS protection screen.
        /// </summary>
        public const string PAGE_VIEW_DNS_PROTECTION_SCREEN = "dns_protection_screen";

        /// <summary>
        /// Parental control screen.
        /// </summary>
        public const string PAGE_VIEW_PARENTAL_CONTROL_SCREEN = "parental_control_screen";

        /// <summary>
        /// Browser assistant screen.
        /// </summary>
        public const string PAGE_VIEW_BROWSER_ASSISTANT_SCREEN = "browser_assistant_screen";

        /// <summary>
        /// Extensions screen.
        /// </summary>
        public const string PAGE_VIEW_EXTENSIONS_SCREEN = "extensions_screen";

        /// <summary>
        /// Network settings screen.
        /// </summary>
        public const string PAGE_VIEW_NETWORK_SETTINGS_SCREEN = "network_settings_screen";

        /// <summary>
        /// VPN screen.
        /// </summary>
        public const string PAGE_VIEW_VPN_SCREEN = "vpn_screen";

        /// <summary>
        /// Trial expired screen.
        /// </summary>
        public const string PAGE_VIEW_TRIAL_EXPIRED_SCREEN = "trial_expired_screen";

        /// <summary>
        /// Activate license with account screen.
        /// </summary>
        public const string PAGE_VIEW_ACTIVATE_LICENSE_WITH_ACCOUNT_SCREEN = "activate_license_with_account_screen";

        /// <summary>
        /// Activate license with key screen.
        /// </summary>
        public const string PAGE_VIEW_ACTIVATE_LICENSE_WITH_KEY_SCREEN = "activate_license_with_key_screen";

        /// <summary>
        /// Extend trial screen.
        /// </summary>
        public const string PAGE_VIEW_EXTEND_TRIAL_SCREEN = "extend_trial_screen";

        /// <summary>
        /// Select DNS server screen.
        /// </summary>
        public const string PAGE_VIEW_SELECT_DNS_SERVER_SCREEN = "select_dns_server_screen";

        /// <summary>
        /// License settings screen.
        /// </summary>
        public const string PAGE_VIEW_LICENSE_SETTINGS_SCREEN = "license_settings_screen";

        /// <summary>
        /// Ad blocking protection screen.
        /// </summary>
        public const string PAGE_VIEW_AD_BLOCKING_PROTECTION_SCREEN = "ad_blocking_protection_screen";

        /// <summary>
        /// Support screen.
        /// </summary>
        public const string PAGE_VIEW_SUPPORT_SCREEN = "support_screen";

        /// <summary>
        /// Selling screen.
        /// </summary>
        public const string PAGE_VIEW_SELLING_SCREEN = "selling_screen";

        /// <summary>
        /// Background screen.
        /// </summary>
        public const string PAGE_VIEW_BACKGROUND = "background";

        /// <summary>
        /// Wizard screen.
        /// </summary>
        public const string PAGE_VIEW_WIZARD_SCREEN = "wizard_screen";

        /// <summary>
        /// Wizard screen 2.
        /// </summary>
        public const string PAGE_VIEW_WIZARD_SCREEN_2 = "wizard_screen_2";

        /// <summary>
        /// Wizard screen 3.
        /// </summary>
        public const string PAGE_VIEW_WIZARD_SCREEN_3 = "wizard_screen_3";

        /// <summary>
        /// Wizard screen 4.
        /// </summary>
        public const string PAGE_VIEW_WIZARD_SCREEN_4 = "wizard_screen_4";

        /// <summary>
        /// Wizard screen 5.
        /// </summary>
        public const string PAGE_VIEW_WIZARD_SCREEN_5 = "wizard_screen_5";

        /// <summary>
        /// Send data screen.
        /// </summary>
        public const string PAGE_VIEW_SEND_DATA_SCREEN = "send_data_screen";


        /// <summary>
        /// Ad blocking protection changed.
        /// </summary>
        public const string EVENT_AD_BLOCKING_PROTECTION_CHANGED = "ad_blocking_protection_changed";

        /// <summary>
        /// Navigate to settings
        /// </summary>
        public const string EVENT_NAV_SETTINGS_OPEN = "nav_settings_open";

        /// <summary>
        /// Naviagte to license
        /// </summary>
        public const string EVENT_NAV_LICENSE_OPEN = "nav_license_open";

        /// <summary>
        /// Click to refresh filters
        /// </summary>
        public const string EVENT_CLICK_REFRESH_FILTERS = "click_refresh_filters";

        /// <summary>
        /// Click to add rule
        /// </summary>
        public const string EVENT_CLICK_FILTER_EDITOR_ADD_RULE = "click_filter_editor_add_rule";

        /// <summary>
        /// Click to import rules.
        /// </summary>
        public const string EVENT_CLICK_FILTER_EDITOR_IMPORT_RULES = "click_filter_editor_import_rules";

        /// <summary>
        /// Click to foramt user rules.
        /// </summary>
        public const string EVENT_CLICK_FILTER_EDITOR_PLUS_USER_RULES = "click_filter_editor_plus_user_rules";

        /// <summary>
        /// Trial license was activated.
        /// </summary>
        public const string EVENT_TRIAL_LICENSE_ACTIVATED = "trial_license_activated";

        /// <summary>
        /// Autostart settings changed.
        /// </summary>
        public const string EVENT_AUTOSTART_SETTING_CHANGED = "autostart_setting_changed";

        /// <summary>
        /// Filters update interval changed.
        /// </summary>
        public const string EVENT_UPDATE_INTERVAL_CHANGED = "update_interval_changed";

        /// <summary>
        /// Language specific filters changed.
        /// </summary>
        public const string EVENT_LANGUAGE_SPECIFIC_CHANGED = "language_specific_changed";

        /// <summary>
        /// Search ads changed.
        /// </summary>
        public const string EVENT_SEARCH_ADS_CHANGED = "search_ads_changed";

        /// <summary>
        /// Builtin filter added.
        /// </summary>
        public const string EVENT_BUILTIN_FILTER_ADDED = "builtin_filter_added";

        /// <summary>
        /// Custom filter added.
        /// </summary>
        public const string EVENT_CUSTOM_FILTER_ADDED = "custom_filter_added";

        /// <summary>
        /// Tracking protection changed.
        /// </summary>
        public const string EVENT_TRACKING_PROTECTION_CHANGED = "tracking_protection_changed";

        /// <summary>
        /// Block trackers changed.
        /// </summary>
        public const string EVENT_BLOCK_TRACKERS_CHANGED = "block_trackers_changed";

        /// <summary>
        /// Remove url params changed.
        /// </summary>
        public const string EVENT_REMOVE_URL_PARAMS_CHANGED = "remove_url_params_changed";

        /// <summary>
        /// Hide search queries changed.
        /// </summary>
        public const string EVENT_HIDE_SEARCH_QUERIES_CHANGED = "hide_search_queries_changed";

        /// <summary>
        /// Opt out signals changed.
        /// </summary>
        public const string EVENT_OPT_OUT_SIGNALS_CHANGED = "opt_out_signals_changed";

        /// <summary>
        /// Notify blocked requests changed.
        /// </summary>
        public const string EVENT_NOTIFY_BLOCKED_REQUESTS_CHANGED = "notify_blocked_requests_changed";

        /// <summary>
        /// Browsing scurity changed.
        /// </summary>
        public const string EVENT_BROWSING_SECURITY_CHANGED = "browsing_security_changed";

        /// <summary>
        /// DNS protection changed.
        /// </summary>
        public const string EVENT_DNS_PROTECTION_CHANGED = "dns_protection_changed";

        /// <summary>
        /// DNS server source selected.
        /// </summary>
        public const string EVENT_DNS_SERVER_SOURCE_SELECTED = "dns_server_source_selected";

        /// <summary>
        /// Custom DNS add.
        /// </summary>
        public const string EVENT_CUSTOM_DNS_ADD = "custom_dns_add";

        /// <summary>
        /// Get extension.
        /// </summary>
        public const string EVENT_GET_EXTENSION_CLICK = "get_extension_click";

        /// <summary>
        /// Traffic filtering changed.
        /// </summary>
        public const string EVENT_TRAFFIC_FILTERING_CHANGED = "traffic_filtering_changed";

        /// <summary>
        /// Https filtering changed.
        /// </summary>
        public const string EVENT_HTTPS_FILTERING_CHANGED = "https_filtering_changed";

        /// <summary>
        /// EV certificat efiltering changed.
        /// </summary>
        public const string EVENT_EV_CERTIFICATE_FILTERING_CHANGED = "ev_certificate_filtering_changed";

        /// <summary>
        /// Open VPN clicked.
        /// </summary>
        public const string EVENT_OPEN_VPN_CLICK = "open_vpn_click";

        /// <summary>
        /// Open VPN homepage clicked.
        /// </summary>
        public const string EVENT_OPEN_VPN_HOMEPAGE_CLICK = "open_vpn_homepage_click";

        /// <summary>
        /// Get full version clicked.
        /// </summary>
        public const string EVENT_GET_FULL_VERSION_CLICK = "get_full_version_click";

        /// <summary>
        /// Activate license clicked.
        /// </summary>
        public const string EVENT_ACTIVATE_LICENSE_CLICK = "activate_license_click";

        /// <summary>
        /// Click extend trial.
        /// </summary>
        public const string EVENT_EXTEND_TRIAL_CLICK = "extend_trial_click";

        /// <summary>
        /// Get full version clicked.
        /// </summary>
        public const string EVENT_GET_FULL_VERSION = "get_full_version";

        /// <summary>
        /// Server application status response.
        /// </summary>
        public const string EVENT_STATUS_RESPONSE = "status_response";

        /// <summary>
        /// Sell container buy license clicked.
        /// </summary>
        public const string EVENT_SELL_SC_BUY_LICENSE_CLICK = "sell_sc_buy_license_click";

        /// <summary>
        /// Sell container extend trial clicked.
        /// </summary>
        public const string EVENT_SELL_SC_EXTEND_TRIAL_CLICK = "sell_sc_extend_trial_click";

        /// <summary>
        /// Sell container already purchased clicked.
        /// </summary>
        public const string EVENT_SELL_SC_ALREADY_PURCHASED_CLICK = "sell_sc_already_purchased_click";

        /// <summary>
        /// App was backgrounded.
        /// </summary>
        public const string EVENT_APP_BACKGROUNDED = "app_backgrounded";

        /// <summary>
        /// App was foregrounded.
        /// </summary>
        public const string EVENT_APP_FOREGROUNDED = "app_foregrounded";

        /// <summary>
        /// License was activated.
        /// </summary>
        public const string EVENT_LICENSE_ACTIVATED = "license_activated";

        /// <summary>
        /// Log in with email clicked.
        /// </summary>
        public const string EVENT_LOG_IN_WITH_EMAIL_CLICK = "log_in_with_email_click";

        /// <summary>
        /// Log in with google clicked.
        /// </summary>
        public const string EVENT_LOG_IN_WITH_GOOGLE_CLICK = "log_in_with_google_click";

        /// <summary>
        /// Notification https click.
        /// </summary>
        public const string EVENT_NOTIFICATION_HTTPS_CLICK = "notification_https_click";

        /// <summary>
        /// Want help notification clicked.
        /// </summary>
        public const string EVENT_WANT_HELP_NOTIFICATION_CLICK = "want_help_notification_click";

        /// <summary>
        /// License screen buy clicked.
        /// </summary>
        public const string EVENT_LICENSE_SCREEN_BUY_CLICK = "license_screen_buy_click";

        /// <summary>
        /// Leave it clicked.
        /// </summary>
        public const string EVENT_LEAVE_IS_IT_CLICK = "leave_is_it_click";

        /// <summary>
        /// Let it did clicked.
        /// </summary>
        public const string EVENT_LETS_DO_IT_CLICK = "lets_do_it_click";

        /// <summary>
        /// Control sollenix notification clicked.
        /// </summary>
        public const string EVENT_CONTROL_SOLLENIX_NOTIFICATION_CLICK = "control_sollenix_notification_click";

        /// <summary>
        /// Main switch clicked.
        /// </summary>
        public const string EVENT_MAIN_SWITCH_CLICK = "main_switch_click";

        /// <summary>
        /// Upgrade clicked.
        /// </summary>
        public const string EVENT_UPGRADE_CLICK = "upgrade_click";

        /// <summary>
        /// Reset license clicked.
        /// </summary>
        public const string EVENT_RESET_LICENSE_CLICK = "reset_license_click";

        /// <summary>
        /// Recover license clicked.
        /// </summary>
        public const string EVENT_RECOVER_LICENSE_CLICK = "recover_license_click";

        /// <summary>
        /// Purchase license clicked.
        /// </summary>
        public const string EVENT_PURCHASE_LICENSE_CLICK = "purchase_license_click";

        /// <summary>
        /// Activate with key clicked.
        /// </summary>
        public const string EVENT_ACTIVATE_WITH_KEY_CLICK = "activate_with_key_click";

        /// <summary>
        /// Trial expired main license activate.
        /// </summary>
        public const string EVENT_TRIAL_EXPIRED_MAIN_ACTIVATE = "trial_expired_main_activate";

        /// <summary>
        /// Trial expired main license purchase.
        /// </summary>
        public const string EVENT_TRIAL_EXPIRED_MAIN_PURCHASE = "trial_expired_main_purchase";

        /// <summary>
        /// Buy license trial notification clicked.
        /// </summary>
        public const string EVENT_BUY_LICENSE_TRIAL_NOTIFICATION_CLICK =
            "buy_license_trial_notification_click";

        /// <summary>
        /// Enabled action.
        /// </summary>
        public const string ACTION_ENABLED = "enabled";

        /// <summary>
        /// Disabled action.
        /// </summary>
        public const string ACTION_DISABLED = "disabled";

        /// <summary>
        /// System default action.
        /// </summary>
        public const string ACTION_SYSTEM_DEFAULT = "system_default";

        /// <summary>
        /// Custom action.
        /// </summary>
        public const string ACTION_CUSTOM = "custom";
    }
}
