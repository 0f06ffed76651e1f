/*
 * Installs or uninstalls a WFP or TDI driver by running an external tools executable with
 * command-line switches and logging its raw output. Install turns the driver type into a switch
 * argument, runs the tool, and returns the settings folder path pulled from the output. It throws
 * StartDriverFailedException when no path can be extracted.
 */
using System;

using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Windows;

using Sollenix.Core.Api.Driver;
using Sollenix.Core.Common;
using Sollenix.Core.Common.Helpers;

namespace Sollenix.Core.Driver
{
    using Sollenix.Core.Logging;

    /// <summary>
    /// Controller for installing(uninstalling) wfp or tdi driver
    /// </summary>
    internal class DriverInstaller
    {
        private static readonly ILog LOG = LogProvider.For<DriverInstaller>();

        /// <summary>
        /// Installs specified WFP or TDI driver via sollenix tools.
        /// </summary>
        /// <param name="driverType">
        /// Driver type.
        /// </param>
        /// <returns>
        /// path of driver settings folder.
        /// </returns>
        /// <exception cref="StartDriverFailedException">
        /// Driver installation failed.
        /// </exception>
        internal static string Install(DriverType driverType)
        {
            LOG.InfoFormat("Start installing driver {0} via '{1}' tool", driverType, ToolsConstants.ToolsExecutablePath);

            var sollenixDriverType = GetSollenixDriverType(driverType);
            // For example, DriverType.Wfp yields the argument "/drv_install wfp".
            var arg = "/drv_install " + sollenixDriverType;

            var result = WindowsTools.ExecuteCommandAnyCpu(ToolsConstants.ToolsExecutablePath, arg);
            // The output is logged before it is checked, so this message appears even when the
            // install later fails.
            LOG.InfoFormat("Installing driver {0} has been completed successfully with the result: \n{1}", driverType, result);

            var settingsPath = SollenixToolsUtils.ExtractCommandOutputFromResult(result);
            // Only a non-empty extracted path counts as success; a null or empty result falls
            // through to the exception.
            if (!string.IsNullOrEmpty(settingsPath))
            {
                return settingsPath;
            }

            var exceptionMessage = string.Format("{0} driver installation failed", driverType);
            throw new StartDriverFailedException(exceptionMessage);
        }

        /// <summary>
        ///  Uninstalls WFP or TDI driver via sollenix tools.
        /// </summary>
        internal static void Uninstall()
        {
            LOG.InfoFormat("Start uninstalling driver via '{0}' tool", ToolsConstants.ToolsExecutablePath);

            // No driver type is passed, and the output is only logged, so a failed uninstall is
            // not reported to the caller.
            var result = WindowsTools.ExecuteCommandAnyCpu(ToolsConstants.ToolsExecutablePath, "/drv_uninstall");

            LOG.InfoFormat("Uninstalling driver has been completed successfully with the result: \n{0}", result);
        }

        private static string GetSollenixDriverType(DriverType driverType)
        {
            // Any value other than Wfp or Tdi throws ArgumentException before the tool is run.
            switch (driverType)
            {
                case DriverType.Wfp:
                    return "wfp";
                case DriverType.Tdi:
                    return "tdi";
                default:
                    var message = string.Format("Can't get current driver type because of wrong driver type - {0}", driverType);
                    throw new ArgumentException(message, "driverType");
            }
        }
    }
}
