namespace Sollenix.Global.Model.Enums
{
    using System;

    /// <summary>
    /// Filtering mode enum
    /// </summary>
    [Flags]
    public enum FilteringMode
    {
        /// <summary>
        /// Filtering Mode is "Proxy" (TCP)
        /// </summary>
        Proxy = 1,

        /// <summary>
        /// Filtering Mode is "Driver" (TDI)
        /// </summary>
        Driver = 2,

        FilterWithDriver = 4,

        FilterWithDriverV2 = 8,

        MonitorTraffic = 16
    }
}
