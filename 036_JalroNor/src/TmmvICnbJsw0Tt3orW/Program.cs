/*
 * Starts the program either as an interactive console host or as a Windows service, depending on a
 * startup flag. Main parses the flags, installs a file log listener, logs the directory change,
 * then switches the working directory to the executable's base directory before choosing a mode.
 * Console mode starts the server service locator, waits for the line "close", and then stops it.
 * Service mode first checks the signatures of the calling assembly and of a fixed list of
 * libraries, and only if every check passes does it hand a JalroNor.SollenixService to
 * ServiceBase.Run.
 */
namespace TmmvICnbJsw0Tt3orW
{
    using System;
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;

    internal abstract class Program
    {
        /// <summary>
        /// VerifyAssemblySignatures builds its error codes from each entry's index in this list, so
        /// reordering the list changes the codes.
        /// </summary>
        private static readonly List<string> SignedAssemblyNames;

        static Program()
        {
            SignedAssemblyNames = new List<string>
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

        private static void Main(string[] args)
        {
            // The flags are parsed first because ConsoleMode is read from them further down.
            Sollenix.Commons.StartupFlags.Initialize(args);
            // Logging is set up before the first Logger.Info call so that those messages reach the
            // file listener.
            ConfigureLogging();

            using (SolleNix.Utils.Common.TimeWatcher.Start(SolleNix.Utils.Common.TimeWatcher.BaseInit))
            {
                // The placeholders are in the reverse order of the arguments, so the message reads
                // from the current directory to the base directory.
                SolleNix.Utils.Logging.Logger.Info("Setting CurrentDir from {1} to {0}", AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory);
                SolleNix.Utils.Logging.Logger.Info(Sollenix.Commons.Application.ApplicationUtils.GetFullInfoAboutSubModules(), new object[0]);
                SolleNix.Utils.Logging.Logger.Flush();
                // The change is made after logging so the old directory is still recorded. From
                // here on, relative paths resolve against the executable's folder.
                Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            }

            // The return inside this using block still disposes the watcher when console mode
            // ends.
            using (SolleNix.Utils.Common.TimeWatcher.Start(SolleNix.Utils.Common.TimeWatcher.SelectWorkingType))
            {
                if (Sollenix.Commons.StartupFlags.ConsoleMode)
                {
                    RunInConsoleMode();
                    return;
                }
            }

            SolleNix.Utils.Logging.Logger.Info("Run as Windows service.", new object[0]);
            // Console mode returns before this point, so signatures are checked only for a service
            // run. Any exception from the check leaves Main before ServiceBase.Run is reached.
            VerifyAssemblySignatures();
            System.ServiceProcess.ServiceBase.Run(new JalroNor.SollenixService());
        }

        private static void RunInConsoleMode()
        {
            try
            {
                WriteConsoleLine("Starting service in console mode ...");
                // A null IoC is only logged. StartServiceLocator is still attempted, and any
                // exception it throws is printed rather than ending the method.
                if (Sollenix.Service.ServerServiceLocator.IoC == null)
                {
                    SolleNix.Utils.Logging.Logger.Error("Cannot initialize IOC", new object[0]);
                }

                StartServiceLocator();
                Console.WriteLine("Running...");
            }
            catch (Exception exception)
            {
                WriteConsoleObject(exception);
            }

            // Blocks on each input line. The comparison is exact and case-sensitive, so only the
            // bare line close leaves the loop.
            do
            {
            } while (IsNotEqual(ReadConsoleLine(), "close"));

            try
            {
                WriteConsoleLine("Stopping service...");
                StopServiceLocator();
                Console.WriteLine("Service has been stopped.");
            }
            catch (Exception exception)
            {
                WriteConsoleLine("Stopping service has been failed with error:");
                WriteConsoleObject(exception);
                // Waits for one more line before the method returns, so the printed error stays on
                // screen.
                ReadConsoleLine();
            }
        }

        private static void ConfigureLogging()
        {
            object logFileName = GetServiceLogFileName();
            string directoryPath = (string) GetServiceLogDirectory();
            SetLogListener(new SolleNix.Utils.Logging.SimpleFileTraceListener((string) logFileName, directoryPath, 3));
            SetLogLevel(System.Diagnostics.TraceLevel.Verbose);
        }

        private static void VerifyAssemblySignatures()
        {
            // Every message thrown by this method is this template with a numeric code in place of
            // {0}.
            string message = "Invalid operation happened within the starting Sollenix service, {0}";
            try
            {
                // Because this method is called from Main, the calling assembly is the one
                // containing Main. Its signer certificate becomes the reference for all listed
                // libraries.
                object assemblyLocation = GetAssemblyLocation(System.Reflection.Assembly.GetCallingAssembly());
                if (!IsTrustedAssembly(assemblyLocation))
                {
                    // The numeric codes identify the failing step: 1 means the calling assembly
                    // itself failed verification; inside the loop, 2 + 10 * index means the
                    // library at that list position failed verification and 3 + 10 * index means
                    // its certificate thumbprint differs. For example, "Sollenix.Ipc" at index 4
                    // yields 42 or 43.
                    throw new InvalidOperationException((string) FormatMessage(message, 1));
                }

                // CreateFromSignedFile reads the signer certificate embedded in the file and
                // throws if the file has none. Wrapping it in X509Certificate2 exposes the
                // Thumbprint property.
                X509Certificate2 callingCertificate = new X509Certificate2((X509Certificate) LoadSignedCertificate(assemblyLocation));

                for (int index = 0; index < GetModuleCount(SignedAssemblyNames); index++)
                {
                    // Assembly.Load resolves the library by name and throws if it cannot be found.
                    // The catch below turns that into a code 0 error.
                    object siblingLocation = GetAssemblyLocation(System.Reflection.Assembly.Load(SignedAssemblyNames[index]));
                    if (!vfLGrNkqhkbju8MdNY.SignatureVerifier.P50MUMI0s(siblingLocation))
                    {
                        throw new InvalidOperationException((string) FormatMessage(message, 2 + 10 * index));
                    }

                    X509Certificate2 siblingCertificate = new X509Certificate2((X509Certificate) LoadSignedCertificate(siblingLocation));
                    // Matching thumbprints mean the library was signed with the same certificate
                    // as the calling assembly.
                    if (IsNotEqual(GetThumbprint(siblingCertificate), callingCertificate.Thumbprint))
                    {
                        throw new InvalidOperationException((string) FormatMessage(message, 3 + 10 * index));
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure, including the coded ones thrown above, is rewrapped here with
                // code 0. The specific code survives only in the inner exception's message.
                throw new InvalidOperationException(string.Format(message, 0), exception);
            }
        }

        internal static void WriteConsoleLine(object o)
        {
            Console.WriteLine((string) o);
        }

        internal static void StartServiceLocator()
        {
            Sollenix.Service.ServerServiceLocator.Start();
        }

        internal static void WriteConsoleObject(object o)
        {
            Console.WriteLine(o);
        }

        internal static object ReadConsoleLine()
        {
            return Console.ReadLine();
        }

        internal static bool IsNotEqual(object o, object q)
        {
            // Both arguments are cast to string and compared by value, ordinal and case-sensitive.
            // Two nulls compare equal.
            return ((string) o) != ((string) q);
        }

        internal static void StopServiceLocator()
        {
            Sollenix.Service.ServerServiceLocator.Stop();
        }

        internal static object GetServiceLogFileName()
        {
            return Sollenix.Global.Settings.Locations.CreateServiceLogFileName();
        }

        internal static object GetServiceLogDirectory()
        {
            return Sollenix.Global.Settings.Locations.ServiceLogDirectory;
        }

        internal static void SetLogListener(object o)
        {
            SolleNix.Utils.Logging.Logger.SetCustomListener((SolleNix.Utils.Logging.ITraceListener) o);
        }

        internal static void SetLogLevel(System.Diagnostics.TraceLevel o)
        {
            SolleNix.Utils.Logging.Logger.Level = o;
        }

        internal static object GetAssemblyLocation(object o)
        {
            return ((System.Reflection.Assembly) o).Location;
        }

        internal static bool IsTrustedAssembly(object o)
        {
            return vfLGrNkqhkbju8MdNY.SignatureVerifier.P50MUMI0s(o);
        }

        internal static object FormatMessage(object o, object q)
        {
            return string.Format((string) o, q);
        }

        internal static object LoadSignedCertificate(object o)
        {
            return X509Certificate.CreateFromSignedFile((string) o);
        }

        internal static object GetThumbprint(object o)
        {
            return ((X509Certificate2) o).Thumbprint;
        }

        internal static int GetModuleCount(object o)
        {
            return ((List<string>) o).Count;
        }
    }
}
