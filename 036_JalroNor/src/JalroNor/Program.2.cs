/*
 * Sets up flags and logging, records versions and moves the working directory to the executable's
 * folder, then runs the service either interactively in the console or under the Windows service
 * controller. Console mode starts the service locator, waits until "close" is typed and then stops
 * it, printing any failure instead of throwing.
 */
using System;
using System.Diagnostics;
using System.ServiceProcess;
using Sollenix.Commons.Application;
using Sollenix.Commons.Utils;
using Sollenix.Global;
using Sollenix.Service;

namespace JalroNor
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Flags are parsed first because ConsoleMode is read from them further down.
            StartupFlags.Initialize(args);
            SetLogLevel();

            using (TimeWatcher.Start(TimeWatcher.BaseInit))
            {
                // The argument order makes the message show the old directory first and the new
                // one second, logged before the change below.
                Logger.Info("Setting CurrentDir from {1} to {0}", AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory);
                Logger.Info("Application version is {0}", ApplicationUtils.ProductVersion);
                Logger.Info("CoreLibs version is {0}", ApplicationUtils.CoreLibsVersion);
                Logger.Flush();

                // Relative paths now resolve against the executable's folder, not the directory
                // the process was launched from.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }

            using (TimeWatcher.Start(TimeWatcher.SelectWorkingType))
            {
                if (StartupFlags.ConsoleMode)
                {
                    GoToConsoleMode();
                    // Returning here skips ServiceBase.Run, so only one of the two modes ever
                    // runs.
                    return;
                }
            }

            Logger.Info("Run as Windows service.");
            ServiceBase.Run(new SollenixService());
        }

        /// <summary>
        /// Start and stop service in Console app mode
        /// </summary>
        private static void GoToConsoleMode()
        {
            try
            {
                Console.WriteLine(@"Starting service in console mode ...");

                if (ServerServiceLocator.IoC == null)
                {
                    // A missing container is only logged; Start still runs, and any exception it
                    // throws is caught below so the wait loop is still reached.
                    Logger.Error("Cannot initialize IOC");
                }

                ServerServiceLocator.Start();

                Console.WriteLine(@"Running...");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            // ReSharper disable once EmptyEmbeddedStatement
            while (Console.ReadLine() != "close") ;
            // Reached only once "close" is entered; Stop is attempted even if start-up failed.
            try
            {
                Console.WriteLine(@"Stopping service...");

                ServerServiceLocator.Stop();

                Console.WriteLine(@"Service has been stopped.");
            }
            catch (Exception e)
            {
                Console.WriteLine(@"Stopping service has been failed with error:");
                Console.WriteLine(e);
                // Waits for input so the error stays visible before the process exits.
                Console.ReadLine();
            }
        }

        /// <summary>
        /// Initializes logger parameters
        /// </summary>
        private static void SetLogLevel()
        {
            // Runs before Main's first log call, so every startup message uses these settings.
            Logger.Location = Sollenix.Global.Settings.Locations.ServiceLogDirectory;
            Logger.BaseFileName = Sollenix.Global.Settings.Locations.CreateServiceLogFileName();
            Logger.AutoFlush = true;
            Logger.Level = TraceLevel.Verbose;
            Logger.ClearLogs(3);
        }

    }
}
