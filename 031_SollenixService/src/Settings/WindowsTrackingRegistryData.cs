namespace Sollenix.Service.Settings
{
    /// <summary>
    /// The windows tracking registry data.
    /// </summary>
    internal class WindowsTrackingRegistryData
    {
        #region Fields

        /// <summary>
        /// The value data tracking disable.
        /// </summary>
        private readonly object valueDataTrackingDisabled;

        /// <summary>
        /// The value data tracking enabled.
        /// </summary>
        private readonly object valueDataTrackingEnabled;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowsTrackingRegistryData"/> class. Initializes object with
        /// <paramref name="key"/> and <paramref name="valueName"/>.
        /// </summary>
        /// <param name="key">
        /// The key string.
        /// </param>
        /// <param name="valueName">
        /// The value name.
        /// </param>
        /// <param name="valueDataTrackingDisabled">
        /// The value data tracking disabled.
        /// </param>
        /// <param name="valueDataTrackingEnabled">
        /// The value data tracking enabled.
        /// </param>
        public WindowsTrackingRegistryData(string key, string valueName, object valueDataTrackingDisabled, object valueDataTrackingEnabled = null)
        {
            // Key and value name are stored unchecked; an empty or null value name is passed on
            // unchanged to whoever writes the registry.
            this.Key = key;
            this.ValueName = valueName;
            // Either data value may be null; GetValueData then returns null for that state, and
            // the caller decides what null means.
            this.valueDataTrackingDisabled = valueDataTrackingDisabled;
            this.valueDataTrackingEnabled = valueDataTrackingEnabled;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Gets the valueName.
        /// </summary>
        public string ValueName { get; private set; }

        #endregion

        /// <summary>
        /// The get value data.
        /// </summary>
        /// <param name="isTrackingDisabled">
        /// The is tracking disabled.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object GetValueData(bool isTrackingDisabled)
        {
            // When tracking is not disabled, the enabled data is returned even if it was never
            // given, so the optional constructor argument yields null here.
            if (!isTrackingDisabled)
            {
                return this.valueDataTrackingEnabled;
            }

            // With tracking disabled, the disabled data is returned, or null when it was null;
            // both branches give the same result.
            if (this.valueDataTrackingDisabled != null)
            {
                return this.valueDataTrackingDisabled;
            }

            return null;
        }
    }
}
