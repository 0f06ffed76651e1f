/*
 * Command-line entry for the tools executable. With no arguments it prints usage. Otherwise it
 * sets up file logging, switches the current directory to the application folder and passes the
 * full argument array to ToolsActionsResolver. A false result and an exception both end in the
 * usage text; an exception is also logged and written to the console. After a command, Main exits
 * with code 0 whatever the outcome, so results can only be read from the log and console.
 */
namespace Sollenix.Tools {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Sollenix.Commons.Application;
    using Sollenix.Global.Settings;
    using Sollenix.Tools.Helpers;

    using SolleNix.Utils.Common;
    using SolleNix.Utils.Logging;
    using SolleNix.Utils.Logging.TraceListeners;

    internal static class Program {
        /// <summary>
        /// Entry point
        /// </summary>
        /// <param name="args">Command args</param>
        private static void Main(string[] args) {
            // Checked before logging is set up, so a run with no arguments writes nothing to the
            // log.
            if(args.Length == 0) {
                PrintUsage();
                return;
            }

            SetLogLevel();

            // Relative paths used by commands, such as the nss certutil path, then resolve against
            // the executable's folder rather than the caller's working directory.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            ExecuteCommand(args);

            // Exit code is 0 even when the command failed or usage was printed.
            Environment.Exit(0);
        }

        private static void ExecuteCommand(IList<string> args) {
            // Records environment details before dispatch: the OS version with a 64-bit OS flag,
            // the product version, the raw arguments, and process bitness with IntPtr size (8 in a
            // 64-bit process, 4 in 32-bit).
            Logger.Info("Current OS version: {0} ({1}).", Environment.OSVersion, Environment.Is64BitOperatingSystem);
            Logger.Info("Application version {0}", ApplicationUtils.ProductVersion);
            Logger.Info("Executing command with args: {0}", StringUtils.Join(" ", args));
            Logger.Info("Current process is 64bit - {0}, and IntPtr size is {1}", Environment.Is64BitProcess, IntPtr.Size);

            // Construction fills the command map; it sits outside the try, so an exception here is
            // not caught by this method.
            var resolver = new ToolsActionsResolver();

            try {
                // True means a command ran and usage is skipped; false falls through to printing
                // usage.
                if(resolver.InvokeAction(args)) {
                    return;
                }

                PrintUsage();
            } catch(Exception ex) {
                // The full exception goes to both the log and the console before the usage text.
                Logger.Error("Error executing Sollenix.Tools command: {0}", ex);
                Console.WriteLine(ex);
                PrintUsage();
            }
        }

        /// <summary>
        /// Sets log level
        /// </summary>
        private static void SetLogLevel() {
            var logsPath = Locations.ToolsLogDirectory;
            // Must run before ExecuteCommand so that its Logger calls reach this file listener;
            // the files use the tools_{0} name template in the tools log directory.
            Logger.SetCustomListener(new SimpleFileTraceListener("tools_{0}", logsPath, 3));
            // The level comes from default settings; no command-line argument changes it.
            Logger.Level = DefaultSettings.LogLevel;
        }

        /// <summary>
        /// Prints usage
        /// </summary>
        internal static void PrintUsage() {
            // The usage text is built in one StringBuilder and written with a single
            // Console.WriteLine at the end.
            var sb = new StringBuilder();
            sb.AppendLine("Usage:");
            sb.AppendLine("Sollenix.Tools.exe [operation] [params]");
            sb.AppendLine("");
            sb.AppendLine("/drv_install [driverType] - installs network driver with the specified driver type");
            sb.AppendLine("driverType:");
            sb.AppendLine("   wfp - Sollenix WFP driver");
            sb.AppendLine("   tdi - Sollenix TDI driver");
            sb.AppendLine();
            sb.AppendLine("/drv_uninstall - uninstalls network driver");
            sb.AppendLine();
            sb.AppendLine("/drv_cleanup_reboot - schedules drivers cleanup after reboot");
            sb.AppendLine();
            sb.AppendLine("/cert_install [store] - installs certificate, passed via stdin, into the specified certificate store");
            sb.AppendLine("/cert_uninstall [store] - uninstalls certificate, passed via stdin, from the specified certificate store");
            sb.AppendLine("/cert_is_installed [store] - checks whether the certificate, passed via stdin, installed into the specified certificate store");
            sb.AppendLine("store: CA store for certificate installing/uninstalling ");
            sb.AppendLine("    SYSTEM - system CA store");
            sb.AppendLine("    FIREFOX - CA store for the Firefox-based browsers");
            sb.AppendLine("/cert_old_uninstall [pathToCert] [systemStoreName] [nssCertutilPath] - uninstalls specified certificate from the specified certificate store");
            sb.AppendLine("/runService runs SolleNix Windows service");
            sb.AppendLine("/stopService stops SolleNix Windows service");
            sb.AppendLine("/removeCert removes SolleNix Windows CA certificates from all storages");
            sb.AppendLine("/customProtocol [message] handles the custom URI protocol \" sollenix:...\"");
            sb.AppendLine("/uninstall uninstalls SolleNix");
            sb.AppendLine("pathToCert: valid path to stored certificate in DER encoding");
            sb.AppendLine("store: CA store for certificate uninstalling ");
            sb.AppendLine("    SYSTEM - system CA store");
            sb.AppendLine("    FIREFOX - CA store for the Firefox-based browsers");
            sb.AppendLine("systemStoreName: name of the system certificate store, which specifies the registry location. Can be one of follows:");
            sb.AppendLine("    AddressBook");
            sb.AppendLine("    AuthRoot");
            sb.AppendLine("    CA");
            sb.AppendLine("    Disallowed");
            sb.AppendLine("    My");
            sb.AppendLine("    Root (used by default, i.e. if the systemStoreName parameter is not specified");
            sb.AppendLine("    TrustedPeople");
            sb.AppendLine("    TrustedPublisher");
            sb.AppendLine("nssCertutilPath: valid path to stored nss utils - directory, that contains certutil.exe and related dlls");

            Console.WriteLine(sb.ToString());
        }
    }
}
