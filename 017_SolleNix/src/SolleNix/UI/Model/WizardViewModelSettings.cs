namespace Sollenix.UI.Model
{
    /// <summary>
    /// The settings of the general wizard
    /// </summary>
    public class WizardViewModelSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether the adblocker is enabled
        /// </summary>
        public bool? IsAdBlockerEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether is filter language detection enabled
        /// </summary>
        public bool? IsLanguagesFiltersAutoDetectionEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether is browsing security enabled
        /// </summary>
        public bool? IsBrowsingSecurityEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether is popups notifications enabled
        /// </summary>
        public bool? IsPopupNotificationsEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether is stealth mode enabled
        /// </summary>
        public bool? IsStealthModeEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether is extensions enabled
        /// </summary>
        public bool? IsExtensionsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is https filtration enabled
        /// </summary>
        public bool IsFilterHttpsEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is filter ev certificate enabled
        /// </summary>
        public bool? FilterEvCertificates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is ultimate mode enabled
        /// </summary>
        public bool IsUltimateModeEnabled { get; set; }
    }
}
