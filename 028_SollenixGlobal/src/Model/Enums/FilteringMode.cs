using System;
using System.Diagnostics.CodeAnalysis;
namespace Sollenix.Global.Model.Enums
{
    /// <summary>
    /// Because ObsoleteDriver is 0, it is also what an empty flag set reads as.
    /// </summary>
    [Serializable, Flags]
    public enum FilteringMode
    {
        /// <summary>
        /// This value was used in AGW versions below that 7.3.2970.0 for Driver Mode
        /// </summary>
        [Obsolete("This value was used in AGW versions below that 7.3.2970.0 for DriverMode")]
        ObsoleteDriver = 0,

        /// <summary>
        /// Proxy and Driver are separate bits, so both can be set as 3.
        /// </summary>
        Proxy = 1,

        Driver = 2
    }
}
