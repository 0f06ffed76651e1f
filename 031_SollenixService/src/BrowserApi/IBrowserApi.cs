using System;

namespace Sollenix.Service.BrowserApi
{
    /// <summary>
    /// Browser API service
    /// </summary>
    public interface IBrowserApi : IDisposable
    {
        /// <summary>
        /// Starts the background processes
        /// </summary>
        void Start();
    }
}
