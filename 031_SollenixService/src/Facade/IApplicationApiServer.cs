using System;
using System.Runtime.CompilerServices;
using Sollenix.Ipc.Contract;

namespace Sollenix.Service.Facade
{
    /// <summary>
    /// Interface for ApplicationApiServer
    /// </summary>
    public interface IApplicationApiServer : IApplicationApi, IDisposable
    {
        /// <summary>
        /// Starts application API server
        /// </summary>
        /// <param name="endPoint">Named Pipe name</param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void Start(string endPoint);

        /// <summary>
        /// Starts application API server
        /// </summary>
        /// <param name="endPoint">Named Pipe name</param>
        /// <param name="serviceInstance">Service instance</param>
        void Start(string endPoint, IApplicationApi serviceInstance);
    }
}
