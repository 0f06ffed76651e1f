namespace Sollenix.Tools
{
    /// <summary>
    /// Network filter driver type
    /// </summary>
    public enum DriverType
    {
        /// <summary>
        /// WFP
        /// </summary>
        Wfp,

        /// <summary>
        /// TDI
        /// </summary>
        Tdi
    }
}
