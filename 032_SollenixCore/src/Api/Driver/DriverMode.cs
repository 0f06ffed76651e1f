namespace Sollenix.Core.Api.Driver
{
    /// <summary>
    /// Driver mode
    /// </summary>
    public enum DriverMode
    {
        /// <summary>
        /// Redirect mode
        /// </summary>
        Redirect = 0,

        /// <summary>
        /// On-the-fly mode
        /// </summary>
        OnTheFly = 1,

        /// <summary>
        /// The driver redirects connections to the proxy (NfRulesApi: connect requests indicated)
        /// </summary>
        ProxyMode = 2,

        /// <summary>
        /// The driver filters the traffic itself (NfRulesApi: intercept rules added)
        /// </summary>
        FullFilteringMode = 3,
    }
}
