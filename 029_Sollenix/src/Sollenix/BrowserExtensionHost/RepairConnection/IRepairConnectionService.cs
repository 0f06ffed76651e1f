/*
 * A disposable service with a start and stop lifecycle.
 */
using System;

namespace Sollenix.BrowserExtensionHost.RepairConnection
{
    public interface IRepairConnectionService : IDisposable
    {
        void Start();

        void Stop();
    }
}
