/*
 * Hosts the service process and checks its own signing before it starts. The static constructor
 * runs a startup initializer and then fills the list of module assembly names. Main reads the
 * startup flags, sets up file logging and moves the current directory to the executable's folder.
 * In console mode it runs the service locator interactively. Otherwise it checks that the host and
 * every listed module carry a valid signature from the same certificate, then hands control to
 * ServiceBase.Run. The small internal wrappers take and return object and cast inside, so an
 * argument of the wrong type throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Service;
using SolleNix.Utils.Logging;
using SolleNix.Utils.Logging.TraceListeners;
using Sollenix.Global.Settings;

namespace ServiceHost
{
    /// <summary>
    /// Main application class.
    /// </summary>
    internal abstract class ServiceBootstrap
    {
        /// <summary>
        /// Assembly names that CheckAssemblies visits in this order; each name's index feeds into
        /// the error codes it reports.
        /// </summary>
        private static readonly List<string> ModuleNames;

        /// <summary>
        /// RunStartupInitializer is called before ModuleNames is assigned, so the initializer runs
        /// while the list is still null.
        /// </summary>
        static ServiceBootstrap()
        {
            RunStartupInitializer();
            ModuleNames = new List<string>
            {
                "Sollenix.Commons",
                "Sollenix.Core",
                "Sollenix.Core.Common",
                "Sollenix.Global",
                "Sollenix.Ipc",
                "Sollenix.Network",
                "Sollenix.Service",
                "Sollenix.UI",
                "Sollenix",
                "Sollenix.Tools",
                "Sollenix.DnsApi",
                "Sollenix.CoreApi",
                "Sollenix.BrowserExtensionHost"
            };
        }

        internal static object Instance;
        internal static bool IsInstanceMissing()
        {
            return Instance == null;
        }
        /// <summary>
        /// The cast throws InvalidCastException if Instance holds anything other than a
        /// ServiceBootstrap.
        /// </summary>
        internal static ServiceBootstrap GetInstance()
        {
            return (ServiceBootstrap)Instance;
        }
        internal static void WriteConsoleLine(object o)
        {
            Console.WriteLine((string)o);
        }
        internal static object GetServiceLocator()
        {
            return ServerServiceLocator.IoC;
        }
        /// <summary>
        /// q must be an object[]; its items become the format arguments of message o.
        /// </summary>
        internal static void LogError(object o, object q)
        {
            Logger.Error((string)o, (object[])q);
        }
        internal static void StartServiceLocator()
        {
            ServerServiceLocator.Start();
        }
        /// <summary>
        /// Uses Console.WriteLine(object), so an exception is printed through its ToString, with
        /// type, message and stack trace.
        /// </summary>
        internal static void WriteException(object o)
        {
            Console.WriteLine(o);
        }
        /// <summary>
        /// Compares as strings, which is ordinal and case-sensitive.
        /// </summary>
        internal static bool AreDifferent(object o, object q)
        {
            return (string)o != (string)q;
        }
        internal static void StopServiceLocator()
        {
            ServerServiceLocator.Stop();
        }
        internal static object ReadConsoleInput()
        {
            return Console.ReadLine();
        }
        internal static object GetServiceLogDirectory()
        {
            return Locations.ServiceLogDirectory;
        }
        internal static void SetCustomTraceListener(object o)
        {
            Logger.SetCustomListener((ITraceListener)o);
        }
        internal static void SetLogLevel(LogLevel o)
        {
            Logger.Level = o;
        }
        /// <summary>
        /// Assembly.GetCallingAssembly reports the assembly of the method that called this wrapper;
        /// called from CheckAssemblies, that is this host assembly.
        /// </summary>
        internal static object GetCallingAssembly()
        {
            return Assembly.GetCallingAssembly();
        }
        internal static bool IsTrustedPath(object o)
        {
            return SignatureVerification.SignatureVerifier.IsSignatureValid((string)o);
        }
        /// <summary>
        /// q is passed as the single format argument, so it fills {0}.
        /// </summary>
        internal static object FormatMessage(object o, object q)
        {
            return string.Format((string)o, q);
        }
        internal static object LoadAssembly(object o)
        {
            return Assembly.Load((string)o);
        }
        internal static object CreateCertificateFromSignedFile(object o)
        {
            return X509Certificate.CreateFromSignedFile((string)o);
        }
        /// <summary>
        /// o must be an X509Certificate2; only that class exposes Thumbprint.
        /// </summary>
        internal static object GetThumbprint(object o)
        {
            return ((X509Certificate2)o).Thumbprint;
        }
        internal static int GetAssemblyNameCount(object o)
        {
            return ((List<string>)o).Count;
        }

        /// <summary>
        /// Application entry point.
        /// </summary>
        static void Main(string[] args)
        {
            // Flags must be parsed first, because ConsoleMode is read further down.
            Sollenix.Commons.StartupFlags.Initialize(args);

            // Logging is configured before the first Logger call, so those entries reach the
            // service log file.
            ConfigureServiceLogging();

            using (SolleNix.Utils.Common.TimeWatcher.Start(SolleNix.Utils.Common.TimeWatcher.BaseInit))
            {
                // Placeholder {1} is the old directory and {0} the new one.
                Logger.Info("Setting CurrentDir from {1} to {0}", AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory);
                Logger.Info(Sollenix.Commons.Application.ApplicationUtils.GetFullInfoAboutSubModules());
                Logger.Flush();
                // Runs after the flush, so relative paths used later resolve against the
                // executable's folder.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }

            using (SolleNix.Utils.Common.TimeWatcher.Start(SolleNix.Utils.Common.TimeWatcher.SelectWorkingType))
            {
                if (Sollenix.Commons.StartupFlags.ConsoleMode)
                {
                    // Console mode returns here and never runs CheckAssemblies.
                    RunAsConsoleApplication();
                    return;
                }
            }

            Logger.Info("Run as Windows service.");

            // Throws InvalidOperationException on any failed check, so ServiceBase.Run is reached
            // only when every check passes.
            CheckAssemblies();

            System.ServiceProcess.ServiceBase.Run(new JalroNor.SollenixService());
        }

        static void RunAsConsoleApplication()
        {
            try
            {
                WriteConsoleLine("Starting service in console mode ...");

                // A null locator is only logged; StartServiceLocator is still called, and any
                // exception is printed while the command loop still runs.
                if (GetServiceLocator() == null)
                {
                    LogError("Cannot initialize IOC", new object[0]);
                }

                StartServiceLocator();

                WriteConsoleLine("Running...");
            }
            catch (Exception e)
            {
                WriteException(e);
            }

            bool finished = false;

            // Blocks until a line exactly equal to "close" is typed; the match is case-sensitive.
            while (!finished)
            {
                string command = Console.ReadLine();
                if (command == "close")
                {
                    finished = true;
                }
            }

            try
            {
                WriteConsoleLine("Stopping service...");
                StopServiceLocator();
                WriteConsoleLine("Service has been stopped.");
            }
            catch (Exception ex)
            {
                WriteConsoleLine("Stopping service has been failed with error:");
                WriteException(ex);
                // Waits for one more line, so the error stays on screen before the method returns.
                ReadConsoleInput();
            }
        }

        static void ConfigureServiceLogging()
        {
            var svcDir = (string)GetServiceLogDirectory();
            // Log files are named from the "service_{0}" pattern inside the service log directory.
            SetCustomTraceListener(new SimpleFileTraceListener("service_{0}", svcDir, 3));
            SetLogLevel(LogLevel.Info);
        }

        /// <summary>
        /// Checks application integrity
        /// </summary>
        /// <exception cref="InvalidOperationException">if integrity check has been failed</exception>
        static void CheckAssemblies()
        {
            // Codes: 1 means the host signature is invalid; for the module at index i, 2+i*10
            // means its signature is invalid and 3+i*10 means its thumbprint differs. For example,
            // "Sollenix.Core" at i=1 gives 12 or 13.
            const string errorMessage = "Invalid operation happened within the starting Sollenix service, {0}";

            try
            {
                //check signature
                string filename = ((Assembly)GetCallingAssembly()).Location;
                if (!IsTrustedPath(filename))
                    throw new InvalidOperationException((string)FormatMessage(errorMessage, 1));

                // The host's own signing certificate; every module must match its thumbprint.
                var lastcert = new X509Certificate2(X509Certificate.CreateFromSignedFile(filename));
                for (var i = 0;; i++)
                {
                    if (i >= GetAssemblyNameCount(ModuleNames))
                        break;
                    // Assembly.Load by name can throw, for example when the file is missing; that
                    // exception is wrapped by the catch below.
                    var asmLocation = ((Assembly)LoadAssembly(ModuleNames[i])).Location;
                    if (!SignatureVerification.SignatureVerifier.IsSignatureValid(asmLocation))
                        throw new InvalidOperationException(string.Format(errorMessage, 2 + i * 10));
                    var mcert = new X509Certificate2((X509Certificate)CreateCertificateFromSignedFile(asmLocation));
                    if (AreDifferent(GetThumbprint(mcert), GetThumbprint(lastcert)))
                        throw new InvalidOperationException((string)FormatMessage(errorMessage, 3 + i * 10));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the numbered ones above, surfaces as code 0; the
                // specific code survives only in InnerException.
                throw new InvalidOperationException((string)FormatMessage(errorMessage, 0), ex);
            }
        }

        internal static void RunStartupInitializer()
        {
            theq5HVQMOY0oyfeqQ.RuntimeBootstrap.Y4oQYXlzoL8R4();
        }
    }
}
