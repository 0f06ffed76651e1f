using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Sollenix.Core.Certificate;
using Sollenix.Tools;
using Sollenix.Tools.Helpers;
using SolleNix.Utils.Interop;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Windows;
using CertificateUtils = Sollenix.Core.Certificate.CertificateUtils;
using static Sollenix.Core.AGApi.AGWinCertificateApi;

namespace SolleNix.Utils.ToolsAction
{
    /// <summary>
    /// Maps the first command-line argument of the tools to its action. Each action gets the whole
    /// argument list (index 0 is the command) and returns false when it declines its arguments, so
    /// the caller prints usage. A product adds or replaces commands through UpdateFuncMap.
    /// </summary>
    public abstract class ToolsActionResolverBase
    {
        private const string BUNDLE_UNINSTALL_ARG = "/uninstall";

        private readonly IDictionary<string, Func<IList<string>, bool>> m_FuncMap;

        protected ToolsActionResolverBase(ActionResolverParameters parameters)
        {
            Parameters = parameters;
            m_FuncMap = new Dictionary<string, Func<IList<string>, bool>>
            {
                { "/drv_install", InstallDriver },
                { "/drv_uninstall", UninstallDriver },
                { "/cert_install", args => InvokeCertificateCommand(args, CertificateUtils.Install) },
                { "/cert_uninstall", args => InvokeCertificateCommand(args, CertificateUtils.Uninstall) },
                { "/cert_is_installed", args => InvokeCertificateCommand(args, CertificateUtils.IsInstalled) },
                { Constants.ARG_RUN_SERVICE, RunService },
                { Constants.ARG_STOP_SERVICE, StopService },
                { "/customProtocol", HandleCustomProtocol },
                { Constants.ARG_UNINSTALL, UninstallProduct }
            };
        }

        protected ActionResolverParameters Parameters { get; }

        /// <summary>
        /// Adds the product's own commands; a command already in the map is replaced.
        /// </summary>
        protected void UpdateFuncMap(IDictionary<string, Func<IList<string>, bool>> funcMap)
        {
            foreach (var pair in funcMap)
            {
                m_FuncMap[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Runs the action of args[0]; false when the command is unknown or the action declined its
        /// arguments.
        /// </summary>
        public bool InvokeAction(IList<string> args)
        {
            var command = HelperMethods.GetArg(args, 0);
            if (command == null || !m_FuncMap.TryGetValue(command, out var action))
            {
                Logger.Info("Unknown command {0}", command);
                return false;
            }

            Logger.Info("Start executing command {0}", command);
            return action(args);
        }

        private static bool InstallDriver(IList<string> args)
        {
            DriverType driverType;
            switch (HelperMethods.GetArg(args, 1))
            {
                case Constants.ARG_DRIVER_TYPE_WFP:
                    driverType = DriverType.Wfp;
                    break;
                case Constants.ARG_DRIVER_TYPE_TDI:
                    driverType = DriverType.Tdi;
                    break;
                default:
                    Logger.Info("The driver type (second argument) is not valid");
                    return false;
            }

            HelperMethods.WriteOutput(Sollenix.Tools.DriverInstaller.Install(driverType));
            return true;
        }

        private static bool UninstallDriver(IList<string> args)
        {
            Sollenix.Tools.DriverInstaller.Uninstall();
            return true;
        }

        /// <summary>
        /// args[1] names the store (SYSTEM or FIREFOX); the certificate comes on stdin, read only
        /// after the store is checked, so a bad command line consumes no input.
        /// </summary>
        private static bool InvokeCertificateCommand<TResult>(IList<string> args, Func<CertificateProperties, CYVINIX_PROXY_CERT_STORE, TResult> command)
        {
            var storeArg = HelperMethods.GetArg(args, 1);
            if (!Enum.TryParse(storeArg, out CYVINIX_PROXY_CERT_STORE store))
            {
                Logger.Info("The store (second argument) {0} is not valid", storeArg);
                return false;
            }

            var properties = StdinPayloadUtils.ReadFromStdin<CertificateProperties>();
            HelperMethods.WriteOutput(command(properties, store).ToString());
            return true;
        }

        private bool RunService(IList<string> args)
        {
            ServiceUtils.RunWindowsService(Parameters.WindowsServiceName, args.Skip(1).ToArray());
            return true;
        }

        private bool StopService(IList<string> args)
        {
            ServiceUtils.StopWindowsService(Parameters.WindowsServiceName, Parameters.SvcProcessName);
            return true;
        }

        private static bool HandleCustomProtocol(IList<string> args)
        {
            var message = HelperMethods.GetArg(args, 1);
            if (message == null)
            {
                return false;
            }

            CustomProtocolUtils.OnNewMessage(message);
            return true;
        }

        /// <summary>
        /// Runs the product's cached setup bundle with /uninstall and waits for it: the product key's
        /// BundleKey value names the bundle's Uninstall entry, whose BundleCachePath is the bundle.
        /// Without a bundle the installed-programs list is opened instead.
        /// </summary>
        private bool UninstallProduct(IList<string> args)
        {
            var bundlePath = FindBundlePath(Parameters.RegKey, Parameters.UninstallRegKey)
                             ?? FindBundlePath(Parameters.RegKey64, Parameters.UninstallRegKey64);
            if (string.IsNullOrEmpty(bundlePath) || !File.Exists(bundlePath))
            {
                Logger.Info("The setup bundle is not found, opening the installed programs list");
                HelperMethods.OpenProgramListWindow();
                return true;
            }

            Logger.Info("Running {0} {1}", bundlePath, BUNDLE_UNINSTALL_ARG);
            using (var process = Process.Start(bundlePath, BUNDLE_UNINSTALL_ARG))
            {
                process?.WaitForExit(LocalConstants.PROCESS_LONG_WAIT_TIME);
            }

            return true;
        }

        private static string FindBundlePath(string regKey, string uninstallRegKey)
        {
            if (string.IsNullOrEmpty(regKey) || string.IsNullOrEmpty(uninstallRegKey))
            {
                return null;
            }

            var bundleKey = RegistryUtils.GetValue<string>(regKey, LocalConstants.BUNDLE_KEY, null);
            return string.IsNullOrEmpty(bundleKey)
                ? null
                : RegistryUtils.GetValue<string>(uninstallRegKey + bundleKey, LocalConstants.BUNDLE_PATH, null);
        }
    }
}
