namespace SolleNix.Utils.Telemetry
{
    using Newtonsoft.Json;

    /// <summary>
    /// Properties sent with every telemetry event; programs add their own in subclasses.
    /// </summary>
    public class AdditionalPropertiesBase
    {
        [JsonProperty("app_locale", NullValueHandling = NullValueHandling.Ignore)]
        public string AppLocale { get; set; }

        [JsonProperty("system_locale", NullValueHandling = NullValueHandling.Ignore)]
        public string SystemLocale { get; set; }

        [JsonProperty("license_status", NullValueHandling = NullValueHandling.Ignore)]
        public string LicenseStatus { get; set; }

        [JsonProperty("subscription_duration", NullValueHandling = NullValueHandling.Ignore)]
        public string SubscriptionDuration { get; set; }
    }
}
