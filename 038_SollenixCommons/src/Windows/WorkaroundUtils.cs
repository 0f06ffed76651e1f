using Sollenix.Commons.Utils;

namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// Workarounds that depend on the Windows version.
    /// </summary>
    public static class WorkaroundUtils
    {
        /// <summary>
        /// The WFP driver (the new filtering mode) is on by default where it is supported.
        /// </summary>
        public static bool IsWfpDriverEnabledByDefault
        {
            get { return DriverUtils.CheckIsWfpDriverSupported(); }
        }
    }
}
