using System.Collections.Generic;

namespace Sollenix.Shared
{
    public static class DriverTools
    {
        /// <summary>
        /// Service names of the product's network drivers: the WFP and TDI drivers of this version
        /// and the deprecated ones of older versions. Each has a System32\drivers\NAME.sys file and
        /// a Services\NAME registry key.
        /// </summary>
        public static IEnumerable<string> SollenixDriversNames { get; } = new[]
        {
            "adgnetworkwfpdrv",
            "adgnetworktdidrv",
            "adgnetworkwfp",
            "adgnetworktdi"
        };
    }
}
