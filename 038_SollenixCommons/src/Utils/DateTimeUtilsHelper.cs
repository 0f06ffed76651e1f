namespace Sollenix.Commons.Utils
{
    using SolleNix.Utils.Base.DateTimeProviders;
    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Picks the time source used by DateTimeUtils at startup.
    /// </summary>
    public static class DateTimeUtilsHelper
    {
        /// <summary>
        /// Selects datetime provider in dependence of dev.config.
        /// </summary>
        public static void SetDeviceDateTimeProviderIfNeeded()
        {
            // The dev.config flag defaults to false, so without the setting the current provider
            // stays.
            if (!DeveloperConfigUtils.GetConfigPropertyValue(DeveloperConfigProperties.NeedUseDateTimeFromDeviceConfig, false))
            {
                Logger.Verbose("{0} == false. DeviceDateTimeProvider will not be selected by dev.config", DeveloperConfigProperties.NeedUseDateTimeFromDeviceConfig);
                return;
            }

            // Overrides DateTimeUtils to use a real datetime for time-consuming tasks
            DateTimeUtils.SetDateTimeProvider(new DeviceDateTimeProvider());
        }
    }
}
