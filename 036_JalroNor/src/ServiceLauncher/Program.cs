/*
 * Entry point of the service host: it reads startup flags, sets up logging and moves the working
 * directory to the executable's folder. With the console flag it starts the service locator, waits
 * for the word close, then stops it. Otherwise it checks the trust and common signer of the
 * calling assembly and a fixed assembly list, then hands control to ServiceBase.Run. A failed
 * check throws out of Main, so the service never starts.
 */
namespace ServiceLauncher
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceProcess;
    using global::JalroNor;

    using global::Sollenix.Commons.Application;
    using global::Sollenix.Commons.Utils;
    using global::Sollenix.Global;
    using global::Sollenix.Service;
    using global::CodeSigning;

    internal abstract class ServiceProgram
    {
        #region Static fields

        /// <summary>
        /// These names are loaded and checked by VerifyAssemblies. Their order sets each entry's
        /// failure code, so inserting a name renumbers every later code.
        /// </summary>
        private static readonly List<string> Assemblies;
        #endregion

        #region Methods
        private static void Main(string[] args)
        {
            // Init global flags
            StartupFlags.Initialize(args);
            // Runs before any logging so that the first messages below go to the service log
            // location and file name.
            InitializeLogger();

            using (TimeWatcher.Start(TimeWatcher.BaseInit))
            {
                Logger.Info("Setting CurrentDir from {1} to {0}", AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory);
                Logger.Info("Application version is {0}", ApplicationUtils.ProductVersion);
                Logger.Info("CoreLibs version is {0}", ApplicationUtils.CoreLibsVersion);
                Logger.Flush();

                // Changed only after both values are logged, so that relative paths used later
                // resolve against the executable's folder.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }

            using (TimeWatcher.Start(TimeWatcher.SelectWorkingType))
            {
                if (StartupFlags.ConsoleMode)
                {
                    RunConsoleMode();
                    return;
                }
            }

            Logger.Info("Run as Windows service.");
            // Console mode returned above and skips this check. Here any untrusted or differently
            // signed assembly stops startup with an exception.
            VerifyAssemblies();
            ServiceBase.Run(new SollenixService());
        }

        private static void InitializeLogger()
        {
            Logger.Location = Settings.Locations.ServiceLogDirectory;
            Logger.BaseFileName = Settings.Locations.CreateServiceLogFileName();
            Logger.AutoFlush = true;
            Logger.Level = TraceLevel.Verbose;
            Logger.ClearLogs(3);
        }

        private static void RunConsoleMode()
        {
            try
            {
                Console.WriteLine("Starting service in console mode ...");

                // A missing container is only logged and Start is still attempted. Any exception
                // is printed, and the loop below still waits.
                if (ServerServiceLocator.IoC == null)
                {
                    Logger.Error("Cannot initialize IOC", new object[0]);
                }

                ServerServiceLocator.Start();
                Console.WriteLine("Running...");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // Blocks until a line reading exactly close is entered, matched case-sensitively; any
            // other input is ignored.
            while (Console.ReadLine() != "close")
            {
            }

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
                // Waits for one more line so the error stays on screen before the method returns.
                Console.ReadLine();
            }
        }

        /// <summary>
        /// NoInlining keeps this method in its own stack frame, so GetCallingAssembly reports the
        /// assembly of Main rather than whatever called Main.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void VerifyAssemblies()
        {
            var errorMsg = "Invalid operation happened within the starting Sollenix service, {0}";

            try
            {
                var commonsAssembly = Assembly.GetCallingAssembly();
                if (!SignatureVerifier.IsFileTrusted(commonsAssembly.Location))
                {
                    throw new InvalidOperationException(string.Format(errorMsg, 1));
                }

                // This is the signer certificate of the calling assembly, and every listed
                // assembly must match its thumbprint. CreateFromSignedFile throws for an unsigned
                // file, and the catch below turns that into code 0.
                var commonsCert = new X509Certificate2(X509Certificate.CreateFromSignedFile(commonsAssembly.Location));

                // Each failure code encodes the list position. For example, "Sollenix.Global" at
                // index 3 gives 32 if untrusted and 33 on a signer mismatch.
                for (var i = 0; i < Assemblies.Count; i++)
                {
                    // A name that cannot be loaded throws here and also ends up as code 0.
                    var currentAssembly = Assembly.Load(Assemblies[i]);
                    if (!SignatureVerifier.IsFileTrusted(currentAssembly.Location))
                    {
                        throw new InvalidOperationException(
                            string.Format(errorMsg, 2 + 10 * i));
                    }

                    var currentSigner = X509Certificate.CreateFromSignedFile(currentAssembly.Location);

                    var cert = new X509Certificate2(currentSigner);
                    if (cert.Thumbprint != commonsCert.Thumbprint)
                    {
                        throw new InvalidOperationException(
                            string.Format(errorMsg, 3 + 10 * i));
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is rethrown with code 0, including the numbered ones above, so the
                // specific code appears only in the inner exception. For example, an untrusted
                // Sollenix.Commons surfaces as 0 wrapping 2.
                throw new InvalidOperationException(string.Format(errorMsg, 0), ex);
            }
        }

        static ServiceProgram()
        {
            // Sollenix.Commons at index 0 gives codes 2 and 3, and Sollenix.BrowserExtensionHost
            // at index 11 gives 112 and 113.
            Assemblies = new List<string>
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
                                         "Sollenix.Core.Tools",
                                         "Sollenix.Tools",
                                         "Sollenix.BrowserExtensionHost"
                                     };
        }
        #endregion
    }
}
