/*
 * Command-line tool that runs one operation named by its first argument: installing or
 * uninstalling a network driver, or installing, uninstalling or checking a CA certificate in a
 * store. Main sets up console logging and prints usage when there are no arguments. Otherwise it
 * moves the working directory to the executable's folder, runs ExecuteCommand and exits with code
 * 0. ExecuteCommand reads the remaining arguments by position and reports each result through
 * WriteOutput. Any exception is printed along with the usage text and rethrown, so a failed
 * command leaves Main before Environment.Exit(0).
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Logging.TraceListeners;
using Sollenix.Core.Common.Exceptions;
using Sollenix.Core.Common.Helpers;
using Sollenix.Core.Common.Logging;
using Sollenix.Core.Tools.Certificate;
using Sollenix.Core.Tools.Driver;
using SolleNix.Utils.Interop;
using static Sollenix.Core.Tools.Certificate.AGWinCertificateApi;

#endregion

namespace Sollenix.Core.Tools
{
    internal static class Program
    {
        private static readonly string CYVINIX_WFP_DRV_FILE_NAME = "adgnetworkwfpdrv.sys";
        private static readonly string CYVINIX_TDI_DRV_FILE_NAME = "adgnetworktdidrv.sys";

        private static void Main(string[] args)
        {
            Console.WriteLine(
                @"Start executing Sollenix.Core.Tools with the args {0}", string.Join(" ", args));

            var consoleLogger = new ColoredConsoleTraceListener();
            Logger.SetCustomListener(consoleLogger);

            // The core logger starts at info level before any command runs, so every later step
            // logs at that level or above.
            CoreLoggerAdapter.Init(AGLoggerApi.logger_log_level_t.LOGGER_LL_INFO);

            // With no arguments the program only prints usage and returns normally, without
            // calling Environment.Exit.
            if (args.Length == 0)
            {
                PrintUsage();
            }
            else
            {
                //set location of log-file
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

                // ExecuteCommand rethrows on failure, so the completion message and the explicit
                // exit code 0 below are reached only when the command succeeds.
                ExecuteCommand(args);

                Console.WriteLine(
                    @"Executing Sollenix.Core.Tools with the args {0} has been completed", args);

                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Runs the single command given in args and prints its result through WriteOutput; Main
        /// calls it only with at least one argument, so args[0] always exists here.
        /// </summary>
        private static void ExecuteCommand(IList<string> args)
        {
            try
            {
                var arguments = StringUtils.Join(" ", args);

                //Get product version of the tools installer
                var version =
                    FileVersionInfo.GetVersionInfo(
                        Assembly.GetExecutingAssembly().Location).ProductVersion;

                Console.WriteLine("Current OS version: {0}.", Environment.OSVersion);
                Console.WriteLine("Application version {0}", version); 

                Console.WriteLine("Executing command with args: {0}", arguments);

                var actionType = GetArg(args, 0);

                Console.WriteLine("Start executing command {0}", actionType);

                // This must run before the switch so that certificate commands have their library
                // logging and unhandled-exception handling configured before any
                // CertificateInstaller call.
                SetLoggerForCertUtilDllIfNeeded(actionType);

                switch (actionType)
                {
                    case "/drv_install":

                        // A missing second argument gives null from GetArg, GetDriverType then
                        // returns null, and the command fails with ArgumentException. For example,
                        // "/drv_install wfp" selects DriverType.WFP.
                        var typeFromArg = GetArg(args, 1);
                        var driverType = GetDriverType(typeFromArg);
                        if (driverType == null)
                        {
                            throw new ArgumentException("The driver type (second argument) is not valid", "args");
                        }
                        // Install returns a file path, which is printed as the command output.
                        var filePath = DriverInstaller.Install(driverType.Value);
                        WriteOutput(filePath);
                        break;

                    case "/drv_uninstall":
                        DriverInstaller.Uninstall();
                        break;

                    case "/cert_install":
                    case "/cert_uninstall":
                    case "/cert_is_installed":
                    {
                        if (args.Count < 2)
                        {
                            var errorMessage = $"Not enough arguments ({args.Count}) when work with the certificate";
                            throw new ArgumentException(errorMessage, "args");
                        }

                        var storeInString = GetArg(args, 1);
                        // Enum.TryParse without the ignoreCase flag is case-sensitive, so "SYSTEM"
                        // parses but "system" fails. On failure, store holds the enum's default
                        // value, and the message shows both the input text and that value.
                        if (!Enum.TryParse(storeInString, out CYVINIX_PROXY_CERT_STORE store))
                        {
                            throw new ArgumentException(
                                $"Store (second argument - {storeInString}->{store}) is not valid",
                                "args");
                        }

                        // The certificate properties come from standard input rather than from the
                        // arguments, so the caller must pipe in that payload for all three of
                        // these commands.
                        var properties = StdinPayloadUtils.ReadFromStdin<CertificateProperties>();

                        object result;
                        // This switches again on the same action so that the argument checks and
                        // stdin reading above are shared by the three certificate commands.
                        switch (actionType)
                        {
                            case "/cert_install":
                                result = CertificateInstaller.Install(
                                    properties,
                                    store);
                                break;

                            case "/cert_uninstall":
                                result = CertificateInstaller.Uninstall(
                                    properties,
                                    store);
                                break;

                            case "/cert_is_installed":
                                result = CertificateInstaller.IsInstalled(
                                    properties,
                                    store);
                                break;

                            default:
                                throw new ArgumentException("The operation (first argument) is not valid", "args");
                        }
                        WriteOutput(result.ToString());
                        break;
                    }
                    case "/cert_old_uninstall":
                    {
                        // Older command form: path, store, system store name and certutil path are
                        // all positional, and GetArg yields null for any that are missing.
                        var pathToCert = GetArg(args, 1);
                        var storeInString = GetArg(args, 2);
                        var systemStoreName = GetArg(args, 3);
                        var nssCertutilPath = GetArg(args, 4);

                        if (string.IsNullOrEmpty(pathToCert) ||
                            !Enum.TryParse(storeInString, out CYVINIX_PROXY_CERT_STORE store))
                        {
                            PrintUsage();
                            throw new ArgumentException(
                                "The cert path (second argument) and/or store (third argument) is not valid",
                                "args");
                        }
                        // When the fourth argument is absent, the system store name falls back to
                        // "Root"; the certutil path may stay null.
                        var props = new CertificateProperties
                        {
                            SystemStoreName = systemStoreName ?? "Root",
                            NssCertutilPath = nssCertutilPath
                        };
                        // Loads the certificate from the file at pathToCert into props, so
                        // Uninstall receives the certificate itself and not just the store
                        // settings.
                        CertificateInstaller.ReadCaCertificate(pathToCert, props);

                        var result = CertificateInstaller.Uninstall(props, store);
                        WriteOutput(result.ToString());
                        break;
                    }
                    default:
                        throw new ArgumentException("The operation (first argument) is not valid", "args");
                }
            }
            catch (Exception ex)
            {
                // The whole exception, including its stack trace, is printed before usage. A bare
                // throw then rethrows it with its original stack intact.
                Console.WriteLine(@"Error executing Sollenix.Core.Tools command: {0}", ex);
                PrintUsage();
                throw;
            }
        }

        /// <summary>
        /// Only the four certificate actions switch logging and unhandled-exception configuration
        /// to the certificate utility library; driver actions keep the console logger set in Main.
        /// </summary>
        private static void SetLoggerForCertUtilDllIfNeeded(string actionType)
        {
            if (actionType != "/cert_install" &&
                actionType != "/cert_uninstall" &&
                actionType != "/cert_is_installed" &&
                actionType != "/cert_old_uninstall")
            {
                return;
            }
            // The logger is set before the exception configuration, both keyed by the same library
            // name.
            CoreLoggerAdapter.SetLogger(AGWinCertificateApi.CertUtilDllName);
            CoreExceptionHandler.SetUnhandledExceptionConfiguration(AGWinCertificateApi.CertUtilDllName);
        }

        /// <summary>
        /// Returns null instead of throwing when the index is out of range; for args
        /// ["/drv_uninstall"], GetArg(args, 1) is null. Callers rely on this to detect missing
        /// optional or required arguments.
        /// </summary>
        private static string GetArg(IList<string> args, int argumentNumber)
        {
            return args.Count > argumentNumber ? args[argumentNumber] : null;
        }

        private static void WriteOutput(string commandOutput)
        {
            // The result is wrapped in percent signs so that a calling process can pick it out of
            // the other console output; for example, "C:\x.sys" prints as "command output is
            // %C:\x.sys%".
            var output = $"command output is %{commandOutput}%";

            // The blank line keeps the output line separate from any partial log text before it.
            Console.WriteLine();
            Console.WriteLine(output);
        }

        /// <summary>
        /// Only exact lowercase "tdi" or "wfp" match; any other text, including "WFP" or null,
        /// gives null, which the caller turns into an ArgumentException.
        /// </summary>
        private static DriverType? GetDriverType(string driverTypeParam)
        {
            switch (driverTypeParam)
            {
                case "tdi":
                    return DriverType.TDI;
                case "wfp":
                    return DriverType.WFP;
            }

            return null;
        }

        /// <summary>
        /// The usage text is built in one StringBuilder and written with a single Console.WriteLine
        /// call.
        /// </summary>
        private static void PrintUsage()
        {
            var strBuilder = new System.Text.StringBuilder();

            strBuilder.AppendLine("Usage:");
            strBuilder.AppendLine(@"Sollenix.Core.Tools.exe [operation] [params]");
            strBuilder.AppendLine("");

            strBuilder.AppendLine(@"/drv_install [driverType] - installs network driver with the specified driver type");
            strBuilder.AppendLine(@"driverType:");
            strBuilder.AppendLine(@"   wfp - Sollenix WFP driver");
            strBuilder.AppendLine(@"   tdi - Sollenix TDI driver");
            strBuilder.AppendLine(@"");

            strBuilder.AppendLine(@"/drv_uninstall - uninstalls network driver");
            strBuilder.AppendLine(@"");

            strBuilder.AppendLine(@"/cert_install [store] - installs certificate, passed via stdin, into the specified certificate store");
            strBuilder.AppendLine(@"/cert_uninstall [store] - uninstalls certificate, passed via stdin, from the specified certificate store");
            strBuilder.AppendLine(@"/cert_is_installed [store] - checks whether the certificate, passed via stdin, installed into the specified certificate store");
            strBuilder.AppendLine(@"store: CA store for certificate installing/uninstalling ");
            strBuilder.AppendLine(@"    SYSTEM - system CA store");
            strBuilder.AppendLine(@"    FIREFOX - CA store for the Firefox-based browsers");

            strBuilder.AppendLine(@"/cert_old_uninstall [pathToCert] [systemStoreName] [nssCertutilPath] - uninstalls specified certificate from the specified certificate store");
            strBuilder.AppendLine(@"pathToCert: valid path to stored certificate in DER encoding");
            strBuilder.AppendLine(@"store: CA store for certificate uninstalling ");
            strBuilder.AppendLine(@"    SYSTEM - system CA store");
            strBuilder.AppendLine(@"    FIREFOX - CA store for the Firefox-based browsers");
            strBuilder.AppendLine(@"systemStoreName: name of the system certificate store, which specifies the registry location. Can be one of follows:");
            strBuilder.AppendLine(@"    AddressBook");
            strBuilder.AppendLine(@"    AuthRoot");
            strBuilder.AppendLine(@"    CA");
            strBuilder.AppendLine(@"    Disallowed");
            strBuilder.AppendLine(@"    My");
            strBuilder.AppendLine(@"    Root (used by default, i.e. if the systemStoreName parameter is not specified");
            strBuilder.AppendLine(@"    TrustedPeople");
            strBuilder.AppendLine(@"    TrustedPublisher");
            strBuilder.AppendLine(@"nssCertutilPath: valid path to stored nss utils - directory, that contains certutil.exe and related dlls");

            Console.WriteLine(strBuilder.ToString());
        }
    }
}
