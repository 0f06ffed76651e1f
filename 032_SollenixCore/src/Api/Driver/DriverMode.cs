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
    }
}
