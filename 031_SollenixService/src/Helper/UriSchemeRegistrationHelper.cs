using System;
using System.Collections.Generic;
using Microsoft.Win32;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.Service.Helper
{
    /// <summary>
    /// Registers URI schemes machine-wide (HKLM\Software\Classes, read through HKEY_CLASSES_ROOT) so that each
    /// opens the launcher; a scheme whose open command already matches stays untouched.
    /// </summary>
    public static class UriSchemeRegistrationHelper
    {
        /// <param name="launcherPath">The launcher executable.</param>
        /// <param name="schemes">Scheme name -> open command format ({0} is the launcher path).</param>
        public static void EnsureUriSchemesRegistered(string launcherPath, Dictionary<string, string> schemes)
        {
            foreach (var scheme in schemes)
            {
                var command = string.Format(scheme.Value, launcherPath);
                using (var key = Registry.LocalMachine.CreateSubKey(@"Software\Classes\" + scheme.Key))
                using (var commandKey = key.CreateSubKey(@"shell\open\command"))
                {
                    if (string.Equals(commandKey.GetValue(null) as string, command, StringComparison.OrdinalIgnoreCase))
                        continue;

                    Logger.Info("Register URI scheme {0}", scheme.Key);
                    key.SetValue(null, "URL:" + scheme.Key);
                    key.SetValue("URL Protocol", string.Empty);
                    commandKey.SetValue(null, command);
                }
            }
        }
    }
}
