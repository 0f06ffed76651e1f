namespace SolleNix.Utils.Base.DateTimeProviders
{
    using System;

    /// <summary>
    /// The clock of this device, which the developer config can select for DateTimeUtils.
    /// </summary>
    public class DeviceDateTimeProvider : IDateTimeProvider
    {
        public DateTime Now => DateTime.Now;

        public DateTime UtcNow => DateTime.UtcNow;
    }
}
