namespace Sollenix.Commons
{
    using Newtonsoft.Json;

    using SolleNix.Utils.Json;

    /// <summary>
    /// Holds optional license timer overrides read from the dev config. Each property is nullable
    /// so that a missing JSON key stays null and can be told apart from an explicit zero.
    /// </summary>
    public class DevLicenseSettings
    {
        /// <summary>
        /// Gets or sets the check interval.
        /// </summary>
        [JsonProperty(PropertyName = "check_interval_min")]
        public int? CheckIntervalMin { get; set; }

        /// <summary>
        /// Gets or sets the expirateion interval1 minimum.
        /// </summary>
        [JsonProperty(PropertyName = "expiration_interval_1_min")]
        public int? ExpirationInterval1Min { get; set; }

        /// <summary>
        /// Gets or sets the expiration interval2 minimum.
        /// </summary>
        [JsonProperty(PropertyName = "expiration_interval_2_min")]
        public int? ExpirationInterval2Min { get; set; }

        /// <summary>
        /// Gets or sets the expiration interval3 minimum.
        /// </summary>
        [JsonProperty(PropertyName = "expiration_interval_3_min")]
        public int? ExpirationInterval3Min { get; set; }

        /// <summary>
        /// Gets or sets the expiration reminder interval minimum.
        /// </summary>
        [JsonProperty(PropertyName = "expiration_reminder_interval_min")]
        public int? ExpirationIntervalReminderMin { get; set; }

        /// <summary>
        /// Gets or sets the sales interval minimum.
        /// </summary>
        [JsonProperty(PropertyName = "sales_interval_min")]
        public int? SalesIntervalMin { get; set; }

        /// <summary>
        /// Convert license settings to string
        /// </summary>
        /// <returns>License settings</returns>
        public override string ToString()
        {
            // Serializes through the shared JSON helper, so the output uses the snake_case names
            // from the JsonProperty attributes.
            return this.JsonStringify();
        }
    }
}
