namespace Sollenix.Service.Core
{
    /// <summary>
    ///     Service for crash in core
    /// </summary>
    public interface IDevCrashService
    {
        /// <summary>
        ///     Trigger a crash if the given port equals to the specified port.
        /// </summary>
        /// <param name="port">
        ///    The port to test.
        /// </param>
        /// <returns>True if the crash occured</returns>
        bool TryInvokeByProxyPort(int port);

        /// <summary>
        ///    Crashes Service core!
        /// </summary>
        void InvokeDevNativeCrash();
    }
}
