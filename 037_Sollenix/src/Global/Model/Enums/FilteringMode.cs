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

        MonitorTraffic = 16,

        // Selective filtering through the product's own proxy client, as 031's ProxyServerCallbackHandler tests
        // it; appended with the next free bit, not in the first commit.
        Selective = 32
    }
}
