/*
 * Starts the host process: it reads the startup flags, sets up file logging, logs module info and
 * moves the working directory to the application base directory. It then branches on the console
 * flag. In console mode it starts the service locator, waits for the user to type "close", then
 * stops it. Otherwise it requires the calling assembly and every listed assembly to pass
 * WinVerifyTrust and share one certificate thumbprint before handing control to the Windows
 * service runtime. The signature check runs only on the service path.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Global;
using Sollenix.Service;
using SolleNix.Utils.Common;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Logging.TraceListeners;
using JalroNor.Security;
using Environment = System.Environment;
using Settings = Sollenix.Global.Settings;

namespace JalroNor
{
	internal abstract class Program
	{
		private static readonly List<string> SignedAssemblies;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void Main(string[] args)
		{
			// Must run first, because the console/service choice below reads the ConsoleMode flag
			// it sets.
			StartupFlags.Initialize(args);
			InitializeLogger();
			using (TimeWatcher.Start(TimeWatcher.BaseInit))
			{
				Logger.Info("Setting CurrentDir from {1} to {0}", AppDomain.CurrentDomain.BaseDirectory,
					Environment.CurrentDirectory);
				Logger.Info(ApplicationUtils.GetFullInfoAboutSubModules(), new object[0]);
				Logger.Flush();
				// Set after the log lines so the old and new directories are both recorded. Later
				// relative paths resolve against the install folder.
				Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			}

			using (TimeWatcher.Start(TimeWatcher.SelectWorkingType))
			{
				if (StartupFlags.ConsoleMode)
				{
					RunInConsole();
					return;
				}
			}

			Logger.Info("Run as Windows service.");
			// Any failed check throws here, so ServiceBase.Run is never reached with an unverified
			// set of assemblies.
			VerifyAssemblySignatures();
			ServiceBase.Run(new SollenixService());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void RunInConsole()
		{
			try
			{
				Console.WriteLine("Starting service in console mode ...");
				if (ServerServiceLocator.IoC == null)
				{
					Logger.Error("Cannot initialize IOC");
				}

				ServerServiceLocator.Start();
				Console.WriteLine("Running...");
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}

			// Keeps the services running until a line exactly equal to "close" is entered.
			while (Console.ReadLine() != "close")
			{
			}

			try
			{
				Console.WriteLine("Stopping service...");
				ServerServiceLocator.Stop();
				Console.WriteLine("Service has been stopped.");
			}
			catch (Exception ex2)
			{
				Console.WriteLine("Stopping service has been failed with error:");
				Console.WriteLine(ex2);
				// Pauses so the stop error stays readable before the process exits.
				Console.ReadLine();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void InitializeLogger()
		{
			string logDirectory = Settings.Locations.ServiceLogDirectory;
			Logger.SetCustomListener(new SimpleFileTraceListener("service_{0}", logDirectory, 3));
			Logger.Level = LogLevel.Trace;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void VerifyAssemblySignatures()
		{
			string text = "Invalid operation happened within the starting Sollenix service, {0}";
			try
			{
				// Called from Main, so this is the executable's own path. NoInlining keeps that
				// caller frame intact, so GetCallingAssembly is not changed by inlining.
				string location = Assembly.GetCallingAssembly().Location;
				if (!SignatureVerifier.IsSigned(location))
				{
					throw new InvalidOperationException(string.Format(text, 1));
				}

				var serviceCertificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(location));
				for (var i = 0; i < SignedAssemblies.Count; i++)
				{
					string assemblyLocation = Assembly.Load(SignedAssemblies[i]).Location;
					if (!SignatureVerifier.IsSigned(assemblyLocation))
					{
						// Codes encode the list index, e.g. the third entry (i = 2) gives 22 when
						// unsigned and 23 when its thumbprint differs.
						throw new InvalidOperationException(string.Format(text, 2 + 10 * i));
					}

					// Every listed assembly must carry the same signing certificate as the
					// executable, not just any valid signature.
					if (new X509Certificate2(X509Certificate.CreateFromSignedFile(assemblyLocation)).Thumbprint !=
					    serviceCertificate.Thumbprint)
					{
						throw new InvalidOperationException(string.Format(text, 3 + 10 * i));
					}
				}
			}
			catch (Exception ex)
			{
				// This also catches the coded exceptions above, so the outer message always shows
				// 0. The specific code survives only in InnerException.
				throw new InvalidOperationException(string.Format(text, 0), ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static Program()
		{
			// Order matters, because each entry's position sets the error codes reported for it.
			SignedAssemblies = new List<string>
			{
				"Sollenix.Commons", "Sollenix.Core", "Sollenix.Core.Common", "Sollenix.Global", "Sollenix.Ipc",
				"Sollenix.Network", "Sollenix.Service", "Sollenix.UI", "Sollenix", "Sollenix.Tools", "Sollenix.DnsApi",
				"Sollenix.CoreApi", "Sollenix.BrowserExtensionHost"
			};
		}
	}
}
