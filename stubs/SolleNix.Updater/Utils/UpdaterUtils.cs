// Stand-in for SolleNix.Updater (the maker's updater library): update helpers the UI calls.
using System.Threading;

namespace SolleNix.Updater.Utils
{
    public static class UpdaterUtils
    {
        /// <summary>
        /// Windows Installer holds this mutex while an installation runs
        /// </summary>
        private const string MSI_EXECUTE_MUTEX_NAME = @"Global\_MSIExecute";

        /// <summary>
        /// True while another installation runs (Windows Installer holds its execute mutex)
        /// </summary>
        public static bool IsAnotherInstallationActive()
        {
            Mutex mutex;
            if (!Mutex.TryOpenExisting(MSI_EXECUTE_MUTEX_NAME, out mutex))
            {
                return false;
            }

            mutex.Dispose();
            return true;
        }
    }
}
