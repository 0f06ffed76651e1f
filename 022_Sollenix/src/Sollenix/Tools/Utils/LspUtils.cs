namespace Sollenix.Tools.Utils
{
    #region

    using System.Runtime.InteropServices;

    #endregion

    /// <summary>
    ///     Lsp utils mainly a wrapper for inststlib64.dll library methods
    /// </summary>
    internal static class LspUtils
    {
        /// <summary>
        /// The library path is relative, so the load depends on a libs folder being found from the
        /// process's search location.
        /// </summary>
        [DllImport(@"libs\inststlib64.dll", CharSet = CharSet.Ansi, EntryPoint = "UnInstallLspNameLib")]
        private static extern bool UnInstallLspNameLib([MarshalAs(UnmanagedType.LPWStr)] string name_lib);

        /// <summary>
        ///     uninstall sollenix Lsp
        /// </summary>
        public static void UninstallLsp()
        {
            // The returned success flag is ignored, so a failed uninstall goes unreported to the
            // caller.
            UnInstallLspNameLib("redirect64.dll");
        }
    }
}
