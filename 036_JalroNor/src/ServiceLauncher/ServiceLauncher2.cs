/*
 * Starts the process either as a console host or as a Windows service. Main reads startup flags
 * and sets up file logging first. It then logs module info and moves the current directory to the
 * application base directory, so later relative paths resolve there. In console mode it starts the
 * service locator, waits for "close" on input and stops it. Otherwise it checks that this assembly
 * and every listed assembly pass a certificate check and share this assembly's signing thumbprint,
 * and only then hands control to ServiceBase.Run.
 */
namespace ServiceLauncher
{
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Logging;
    using SolleNix.Utils.Logging.TraceListeners;
    using Sollenix.Commons;
    using Sollenix.Commons.Application;
    using Sollenix.Global.Settings;
    using Sollenix.Service;
    using JalroNor;

    using System;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceProcess;

    internal abstract class ServiceLauncher2
    {
        #region Constants

        /// <summary>
        /// Checked in list order. An entry's index is folded into the error number reported for it.
        /// </summary>
        private static readonly List<string> SignedAssemblies = new List<string>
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

        #endregion

        #region Private methods

        [MethodImpl(MethodImplOptions.NoInlining)]

        private static void Main(string[] args)
        {
            // Initialize global settings
            StartupFlags.Initialize(args);
            // Must come before the Logger and TimeWatcher calls below, since it installs the file
            // listener they write to.
            InitializeLogging();
            using (TimeWatcher.Start(TimeWatcher.BaseInit))
            {
                Logger.Info("Setting CurrentDir from {1} to {0}", AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory);

                Logger.Info(ApplicationUtils.GetFullInfoAboutSubModules());

                Logger.Flush();

                // Changed only after the old value has been logged, so the log shows both
                // directories.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }

            using (TimeWatcher.Start(TimeWatcher.SelectWorkingType))
            {
                // The early return skips CheckAssemblySignatures, so console mode runs without the
                // signature checks.
                if (StartupFlags.ConsoleMode)
                {
                    RunConsole();
                    return;
                }
            }

            Logger.Info("Run as Windows service.");

            // Any failure throws InvalidOperationException, which Main does not catch, so the
            // service is never run.
            CheckAssemblySignatures();

            SollenixService service = new SollenixService();

            // Blocks until the service is stopped.
            ServiceBase.Run(service);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        /// <summary>
        /// Method runs in console mode.
        /// </summary>
        private static void RunConsole()
        {
            try
            {
                Console.WriteLine("Starting service in console mode ...");

                // Only logs the problem. Start is still attempted, and whatever it throws is
                // caught and printed below.
                if (ServerServiceLocator.IoC == null)
                {
                    Logger.Error("Cannot initialize IOC");
                }

                ServerServiceLocator.Start();

                Console.WriteLine("Running...");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // exit from console mode by type "close" in console input
            while (Console.ReadLine() != "close")
            {
            }

            // Stop is attempted even when start failed earlier.
            try
            {
                Console.WriteLine("Stopping service...");

                ServerServiceLocator.Stop();

                Console.WriteLine("Service has been stopped.");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Stopping service has been failed with error:");

                Console.WriteLine(ex);

                // Waits for one more line so the printed error stays visible before the process
                // exits.
                Console.ReadLine();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private static void InitializeLogging()
        {
            string logDir = Locations.ServiceLogDirectory;

            Logger.SetCustomListener(new SimpleFileTraceListener("service_{0}", logDir, 3));

            // Debug level makes every log call from startup onward reach the file.
            Logger.Level = LogLevel.Debug;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private static void CheckAssemblySignatures()
        {
            const string msg = "Invalid operation happened within the starting Sollenix service, {0}";

            try
            {
                var asm = Assembly.GetExecutingAssembly();

                // The executing assembly is checked first. If it fails, error number 1 is
                // reported.
                if (!a6Dx13hJDjuXYOpSi0.CertificateValidator.h7kqJPZdY(asm.Location))
                {
                    throw new InvalidOperationException(string.Format(msg, 1));
                }

                // The thumbprint from this file is the reference that every listed assembly must
                // match.
                var mainCert = new X509Certificate2(X509Certificate.CreateFromSignedFile(asm.Location));
                // Error numbers encode the index. For i = 2 ("Sollenix.Core.Common"), a failed
                // check gives 2 + 20 = 22, and a thumbprint mismatch gives 3 + 20 = 23.
                for (int i = 0; i < SignedAssemblies.Count; i++)
                {
                    var assemblyName = SignedAssemblies[i];
                    // Loads by simple name. If the assembly cannot be resolved, the exception
                    // falls to the catch below.
                    var loadedAssemblyLocation = Assembly.Load(assemblyName).Location;
                    if (!a6Dx13hJDjuXYOpSi0.CertificateValidator.h7kqJPZdY(loadedAssemblyLocation))
                    {
                        throw new InvalidOperationException(string.Format(msg, 2 + 10 * i));
                    }

                    // if thumbprints are not the same, thrown an exception
                    if (new X509Certificate2(X509Certificate.CreateFromSignedFile(loadedAssemblyLocation)).Thumbprint != mainCert.Thumbprint)
                    {
                        throw new InvalidOperationException(string.Format(msg, 3 + 10 * i));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the numbered ones thrown above, is rethrown here as
                // number 0. The specific number survives only in InnerException.
                throw new InvalidOperationException(string.Format(msg, 0), ex);
            }
        }

        #endregion
    }
}
