using System;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Base;
using System.Runtime.InteropServices;

namespace Sollenix.Core.Utils
{
    /// <summary>
    /// Provide additional processes utils
    /// </summary>
    public class ProcessUtils
    {
        private const int ProcessPathMaxLength = 256;

        /// <summary>
        /// Gets process name by its pid
        /// </summary>
        /// <param name="processId">Process id</param>
        /// <param name="driversManager">AG drivers manager</param>
        /// <returns>Process name if getting name was successful, empty string otherwise</returns>
        public static string GetProcessName(uint processId, IDriversManager driversManager)
        {
            IntPtr buffer = IntPtr.Zero;
            try
            {
                // The buffer is 512 bytes, which holds 256 UTF-16 characters, matching
                // ProcessPathMaxLength.
                buffer = Marshal.AllocHGlobal(512);
                bool success = driversManager.GetCurrentDynamicDllFunctions().InvokeFunction<bool>(Constants.GetProcessNameFunctionName, processId, buffer, ProcessPathMaxLength);

                // Any failure reported by the driver call gives an empty string instead of an
                // exception.
                return !success ? Constants.EmptyString : Marshal.PtrToStringUni(buffer);
            }
            finally
            {
               // This runs even if allocation or the driver call throws; buffer stays IntPtr.Zero
               // when AllocHGlobal itself fails.
               MarshalUtils.SafeFreeHGlobal(buffer);
            }
        }

    }
}
