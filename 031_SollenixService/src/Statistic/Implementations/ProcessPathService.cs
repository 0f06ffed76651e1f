/*
 * Resolves a process id to its image path through an expiring cache with a three-second time to
 * live. Repeated lookups for the same pid reuse the cached path while the entry lives instead of
 * querying the process again.
 */
using System;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;

namespace Sollenix.Service.Statistic.Implementations
{
    public class ProcessPathService : BaseCacheService<int, string>, IProcessPathService
    {
        private static readonly TimeSpan CacheTtl = TimeSpan.FromSeconds(3);

        public ProcessPathService() : base(CacheTtl, GetImagePathInternal)
        {
        }

        public string GetPathByPid(int processId)
        {
            return GetValue(processId);
        }

        private static string GetImagePathInternal(int processId)
        {
            try
            {
                return processId.WithProcessById(ProcessUtils.GetImagePath);
            }
            catch (ArgumentException)
            {
                // An ArgumentException from the process lookup is logged and yields null, which
                // GetValue then caches like any path. Other exceptions propagate to the caller.
                Logger.Verbose(CoreStrings.A(0xd1f, 0x4e, 0xcc3, 0x6b0, 0x11f, 0x615, 0x3ea, 0x187, 0xde, 0x484, 0x325, 0x37f), processId);

                return null;
            }
        }
    }
}
