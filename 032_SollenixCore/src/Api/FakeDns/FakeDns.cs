using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.Core.AGApi;

namespace Sollenix.Core.Api.FakeDns
{
    /// <summary>
    /// FakeDns class provides managed wrapper for native FakeDns object.
    /// </summary>
    public class FakeDns : IDisposable
    {
        private readonly IntPtr _nativeFakeDns;
        private readonly object _syncObject = new object();
        
        /// <summary>
        /// Constructs FakeDns object.
        /// </summary>
        /// <param name="port">Udp port which will be listened. 0 means any free udp port.</param>
        public FakeDns(uint port)
        {
            Logger.InfoStartCreating(this);
            // A failure is logged rather than thrown. Callers must check FakeDnsResult before
            // relying on ListenPort.
            this.FakeDnsResult = AGCApi.agcfd_create(port, out this._nativeFakeDns);
            if (this.FakeDnsResult != AGCApi.AGCFakeDnsResult.ACFD_OK)
            {
                Logger.Warn("Error creating FakeDns: {0}", this.FakeDnsResult);
            }
            Logger.InfoCompleteCreating(this);
        }

        /// <summary>
        /// Object state after object construction
        /// </summary>
        public AGCApi.AGCFakeDnsResult FakeDnsResult { get; set; }

        /// <summary>
        /// Actual udp port which was bound or 0 in case of error.
        /// </summary>
        public uint ListenPort
        {
            get
            {
                // The lock keeps the port query from running at the same time as Dispose freeing
                // the native object.
                lock (_syncObject)
                {
                    return AGCApi.agcfd_get_listen_port(this._nativeFakeDns);
                }
            }
        }
        
        /// <summary>
        /// Disposes the FakeDns object
        /// </summary>
        public void Dispose()
        {
            lock (_syncObject)
            {
                // When creation failed there is no native object to free.
                if (this.FakeDnsResult != AGCApi.AGCFakeDnsResult.ACFD_OK) return;
                if (this._nativeFakeDns == IntPtr.Zero)
                {
                    Logger.Warn("Error disposing FakeDns: {0}", this.FakeDnsResult);
                    return;
                }

                AGCApi.agcfd_free(this._nativeFakeDns);
            }
        }
    }
}
