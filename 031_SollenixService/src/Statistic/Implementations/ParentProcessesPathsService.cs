/*
 * Supplies the parent-process lookup for the generic parent-path base service, using integer
 * process ids.
 */
using System;
using System.Diagnostics;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Service;

namespace Sollenix.Service.Statistic.Implementations
{
    public class ParentProcessesPathsService : ParentProcessesPathsBaseService<int, int>
    {
        protected override Process GetParentProcess(int processId)
        {
            // Stays null if the callback never runs. Any exception from the lookup is logged at
            // verbose level and also becomes null, so callers must handle a missing parent.
            Process parentProcess = default;

            try
            {
                processId.WithProcessById(process =>
                {
                    parentProcess = process.GetParentProcess();
                });

                return parentProcess;
            }
            catch (Exception ex)
            {
                Logger.Verbose(CoreStrings.A(0xdd5, 0x607, 0xdb3, 0x3c6, 0x16c, 0x4eb, 0x7b1, 0x61b, 0x3d, 0x2aa, 0x2b2, 0x4c6), processId, ex.Message);

                return null;
            }
        }
    }
}
