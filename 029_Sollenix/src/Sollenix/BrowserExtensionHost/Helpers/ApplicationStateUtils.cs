/*
 * Reports whether the product is installed and whether it is running. Installation needs three
 * checks to pass in order: a registry key, a folder under the common application data directory,
 * and a registered service. The first failed check returns false and logs the missing item.
 * Running needs a connected client service and a matching running process.
 */
using System;
using System.IO;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Windows;
using ProcessUtils = SolleNix.Utils.Windows.ProcessUtils;
using RegistryUtils = SolleNix.Utils.Windows.RegistryUtils;
using Sollenix.Commons;

namespace Sollenix.BrowserExtensionHost.Helpers
{
    public static class ApplicationStateUtils
    {
        public static bool IsSollenixInstalled()
        {
            try
            {
                // check 1: registry subkey?
                if (!RegistryUtils.IsRegistryKeyExists(Constants.SOLLENIX_REGISTRY_KEY))
                {
                    Logger.Verbose(BrowserExtensionHostConstants.CHECKED_SOLLENIX_REGISTRY_KEY, Constants.SOLLENIX_REGISTRY_KEY);

                    return false;
                }

                // check 2: program data folder 
                string guardInstancePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), BrowserExtensionHostConstants.SOLLENIX_FOLDER_NAME);

                if (!Directory.Exists(guardInstancePath))
                {
                    Logger.Verbose(BrowserExtensionHostConstants.CHECKED_SOLLENIX_FOLDER, guardInstancePath);

                    return false;
                }

                // check 3: service?
                if (ServiceUtils.CheckIsServiceExist(BrowserExtensionHostConstants.SOLLENIX_SERVICE))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception during the checks is logged at info level, and the result is
                // false.
                Logger.Info(BrowserExtensionHostConstants.IS_CYVINIX_INSTALLED_CHECK_FAILED, ex);
            }

            return false;
        }

        public static bool IsSollenixRunning()
        {
            // client service connection
            if (!ClientServiceLocator.IsConnected)
            {
                return false;
            }

            // process name
            return ProcessUtils.IsProcessRunning(BrowserExtensionHostConstants.SOLLENIX_PROCESS, true);
        }


    }
}
