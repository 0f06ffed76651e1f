namespace Sollenix.Commons
{
    /// <summary>
    /// Developer-config keys under the names the helpers read them by.
    /// </summary>
    public static class DeveloperConfigProperties
    {
        public const string NeedUseDateTimeFromDeviceConfig = DeveloperConfigUtils.USE_DEVICE_DATETIME_PROVIDER;
    }
}
