/*
 * Runs a command-line tool. It logs details about the environment, then passes the arguments to
 * ToolsActionResolver, which registers four handlers with its base class under keys taken from
 * StringTable. If InvokeAction returns false or anything throws, the usage text is printed to the
 * console instead. The handlers either clean up driver setup entries through DriverUtils or remove
 * certificates that were given as files. For certificates, LegacyCertificateImporter checks a
 * store name, loads the file with CertificateUtils and prints the uninstall result. When arguments
 * are given, the process always ends through Environment.Exit(0).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Settings;
using Sollenix.Core.AGApi;
using Sollenix.Core.Certificate;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Common;
using SolleNix.Utils.DriverInstaller;
using SolleNix.Utils.Files;
using SolleNix.Utils.Product;
using SolleNix.Utils.ToolsAction;
using EncodedStrings;
using Constants = Sollenix.Commons.Constants;

namespace App
{
	internal static class ToolsEntryPoint
	{
		/// <summary>
		/// With no arguments only the usage text is printed. Logging is never set up, and Main
		/// returns normally, so the exit code is 0 here too.
		/// </summary>
		private static void Main(string[] args)
		{
			if (args.Length == 0)
			{
				PrintUsage();
				return;
			}

			InitializeLogging();
			// This is set after logging starts. From here on, any relative path resolves against
			// the executable's folder rather than the folder the tool was launched from.
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			Run(args);
			// Run swallows every exception, so this line is reached on success and on failure
			// alike. The exit code therefore never reflects the action's outcome.
			Environment.Exit(0);
		}

		private static void Run(IList<string> args)
		{
			// The startup log lines record the OS name and whether it is 64-bit, the product
			// version, and all arguments joined with the GetText03 separator. They also record
			// process bitness with IntPtr.Size, which is 4 in a 32-bit process and 8 in a 64-bit
			// one.
			Logger.Info(StringTable.GetText00(), WindowsTools.GetWindowsVersionWithOsName(), Environment.Is64BitOperatingSystem);
			Logger.Info(StringTable.GetText01(), ApplicationUtils.ProductVersion);
			Logger.Info(StringTable.GetText02(), SolleNix.Utils.Base.Utils.StringUtils.Join(StringTable.GetText03(), args));
			Logger.Info(StringTable.GetText04(), Environment.Is64BitProcess, IntPtr.Size);
			ToolsActionResolver resolver = new ToolsActionResolver();
			try
			{
				// A true result ends Run quietly; a false result falls through to the usage text.
				if (resolver.InvokeAction(args))
				{
					return;
				}
				PrintUsage();
			}
			catch (Exception ex)
			{
				// Any failure in an action, such as the ArgumentException from
				// UninstallCertificate, is logged with its exception and echoed in full to the
				// console. The usage text follows, and then the exception is swallowed.
				Logger.Error(StringTable.GetText05(), ex);
				Console.WriteLine(ex.ToString());
				PrintUsage();
			}
		}

		private static void InitializeLogging()
		{
			string logDirectory = Locations.ToolsLogDirectory;
			// Sends Logger output to a file listener in the tools log directory; the GetText06
			// text and the 3 are passed as given.
			Logger.SetCustomListener(new SimpleFileTraceListener(StringTable.GetText06(), logDirectory, 3));
			Logger.Level = LogLevel.Debug;
		}

		/// <summary>
		/// Builds the whole help text in one StringBuilder and prints it with a single WriteLine.
		/// GetText09 decodes from a zero-length slice, so each of its three uses adds an empty
		/// line. GetText15 and GetText16 are each appended twice.
		/// </summary>
		internal static void PrintUsage()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine(StringTable.GetText07());
			stringBuilder.AppendLine(StringTable.GetText08());
			stringBuilder.AppendLine(StringTable.GetText09());
			stringBuilder.AppendLine(StringTable.GetText10());
			stringBuilder.AppendLine(StringTable.GetText11());
			stringBuilder.AppendLine(StringTable.GetText12());
			stringBuilder.AppendLine(StringTable.GetText09());
			stringBuilder.AppendLine(StringTable.GetText13());
			stringBuilder.AppendLine(StringTable.GetText09());
			stringBuilder.AppendLine(StringTable.GetText14());
			stringBuilder.AppendLine(StringTable.GetText15());
			stringBuilder.AppendLine(StringTable.GetText16());
			stringBuilder.AppendLine(StringTable.GetText17());
			stringBuilder.AppendLine(StringTable.GetText18());
			stringBuilder.AppendLine(StringTable.GetText19());
			stringBuilder.AppendLine(StringTable.GetText20());
			stringBuilder.AppendLine(StringTable.GetText21());
			stringBuilder.AppendLine(StringTable.GetText22());
			stringBuilder.AppendLine(StringTable.GetText15());
			stringBuilder.AppendLine(StringTable.GetText16());
			stringBuilder.AppendLine(StringTable.GetText23());
			stringBuilder.AppendLine(StringTable.GetText24());
			stringBuilder.AppendLine(StringTable.GetText25());
			stringBuilder.AppendLine(StringTable.GetText26());
			stringBuilder.AppendLine(StringTable.GetText27());
			stringBuilder.AppendLine(StringTable.GetText28());
			stringBuilder.AppendLine(StringTable.GetText29());
			stringBuilder.AppendLine(StringTable.GetText30());
			stringBuilder.AppendLine(StringTable.GetText31());
			stringBuilder.AppendLine(StringTable.GetText32());
			Console.WriteLine(stringBuilder.ToString());
		}
	}

	[Obsolete("Is used for upgrade from elder versions when certificate was passed as a file")]
	internal static class LegacyCertificateImporter
	{
		public const string RootStoreName = "Root";
		private const string CertificateExtension = ".cer";

		/// <summary>
		/// Only logs a line when the tools executable is missing at
		/// ToolsConstants.TOOLS_EXECUTABLE_PATH. Otherwise, each listed file whose
		/// Path.GetExtension result matches GetText34 and that FileUtils reports readable is passed
		/// to UninstallFromStores; other files are only logged. An exception for one file
		/// propagates and ends the loop, so later files are not processed.
		/// </summary>
		internal static void ImportCertificatesFromDirectory(string directoryPath)
		{
			if (!File.Exists(ToolsConstants.TOOLS_EXECUTABLE_PATH))
			{
				Logger.Info(StringTable.GetText33(), directoryPath, ToolsConstants.TOOLS_EXECUTABLE_PATH);
				return;
			}
			foreach (string filePath in DirectoryUtils.GetFiles(directoryPath, false))
			{
				if (!SolleNix.Utils.Base.Utils.StringUtils.Equals(Path.GetExtension(filePath), StringTable.GetText34()) || !FileUtils.IsFileCanBeRead(filePath))
				{
					Logger.Info(StringTable.GetText35(), filePath);
				}
				else
				{
					Logger.Info(StringTable.GetText36(), filePath);
					UninstallFromStores(filePath);
				}
			}
		}

		/// <summary>
		/// Reads arguments 1 to 3 as certificate path, store type and system store name. It returns
		/// true whenever UninstallCertificate returns, so bad input surfaces as an exception rather
		/// than a false result.
		/// </summary>
		internal static bool UninstallCertificateAction(IList<string> args)
		{
			string path = HelperMethods.GetArg(args, 1);
			string arg = HelperMethods.GetArg(args, 2);
			string arg2 = HelperMethods.GetArg(args, 3);
			UninstallCertificate(path, arg, arg2);
			return true;
		}

		/// <summary>
		/// Tries each CertificateStores entry in order, always with the GetText39 system store
		/// name. On the first failure it logs the store and the exception, then rethrows with the
		/// original stack, so any remaining store is skipped.
		/// </summary>
		private static void UninstallFromStores(string certificatePath)
		{
			Logger.Info(StringTable.GetText37(), CertificateStores.Length);
			string[] array = CertificateStores;
			foreach (string text in array)
			{
				Logger.Info(StringTable.GetText38(), text);
				try
				{
					UninstallCertificate(certificatePath, text, StringTable.GetText39());
				}
				catch (Exception exception)
				{
					Logger.Info(StringTable.GetText40(), text, Environment.NewLine, exception);
					throw;
				}
			}
		}

		private static void UninstallCertificate(string certificatePath, string storeType, string systemStoreName)
		{
			AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE cyviNix_PROXY_CERT_STORE;
			// Enum.TryParse with this overload matches member names case-sensitively. An empty
			// path or an unmatched store type both produce one ArgumentException whose message
			// contains both values.
			if (string.IsNullOrEmpty(certificatePath) || !Enum.TryParse<AGWinCertificateApi.CYVINIX_PROXY_CERT_STORE>(storeType, out cyviNix_PROXY_CERT_STORE))
			{
				throw new ArgumentException(StringTable.GetText41() + certificatePath + StringTable.GetText42() + storeType + StringTable.GetText43());
			}
			// Reads Instance only for the getter's side effects; the value is discarded.
			_ = CoreToolsLibsDllProvider.Instance;
			// A null systemStoreName falls back to GetText39, the same value UninstallFromStores
			// passes explicitly.
			CertificateProperties properties = new CertificateProperties
			{
				SystemStoreName = (systemStoreName ?? StringTable.GetText39())
			};
			// ReadCaCertificate fills properties from the file before Uninstall uses them; the
			// result is printed through its ToString.
			CertificateUtils.ReadCaCertificate(certificatePath, properties);
			HelperMethods.WriteOutput(CertificateUtils.Uninstall(properties).ToString());
		}

		/// <summary>
		/// The two store names iterated by UninstallFromStores. Each must parse as a
		/// CYVINIX_PROXY_CERT_STORE name in UninstallCertificate, or that store throws.
		/// </summary>
		private static readonly string[] CertificateStores = new string[]
		{
			StringTable.GetText44(),
			StringTable.GetText45()
		};
	}

	internal class ToolsActionResolver : ToolsActionResolverBase
	{
		/// <summary>
		/// Maps each action key to a static handler that receives the full argument list. If two
		/// keys are equal, the Dictionary initializer throws while the resolver is being
		/// constructed.
		/// </summary>
		private readonly IDictionary<string, Func<IList<string>, bool>> ActionMap = new Dictionary<string, Func<IList<string>, bool>>
		{
			{
				StringTable.GetText46(),
				ScheduleDriversCleanupAction
			},
			{
				StringTable.GetText47(),
				CleanRunOnceRegistryAction
			},
			{
				StringTable.GetText48(),
				ImportLegacyCertificatesAction
			},
			{
				StringTable.GetText49(),
				LegacyCertificateImporter.UninstallCertificateAction
			}
		};

		/// <summary>
		/// ResolverParameters is static, so it is set before any instance exists. ActionMap is an
		/// instance field initializer, which C# runs before the base constructor, so it is already
		/// filled when UpdateFuncMap receives it.
		/// </summary>
		public ToolsActionResolver() : base(ResolverParameters)
		{
			UpdateFuncMap(ActionMap);
		}

		[Obsolete("Is used only for upgrade from older versions when certificate was passed as a file")]
		private static bool ImportLegacyCertificatesAction(IList<string> args)
		{
			Logger.Info(StringTable.GetText50());
			LegacyCertificateImporter.ImportCertificatesFromDirectory(Path.Combine(Locations.ProgramDataDirectory, StringTable.GetText51()));
			Logger.Info(StringTable.GetText52());
			return true;
		}

		/// <summary>
		/// Returns the DriverUtils result unchanged for the SolleNix product type.
		/// </summary>
		private static bool CleanRunOnceRegistryAction(IList<string> args)
		{
			return DriverUtils.CleanRunOnceRegistry(ProductType.SolleNix);
		}

		/// <summary>
		/// Returns the DriverUtils result unchanged for the SolleNix product type.
		/// </summary>
		private static bool ScheduleDriversCleanupAction(IList<string> args)
		{
			return DriverUtils.ScheduleDriversCleanup(ProductType.SolleNix);
		}

		private static readonly ActionResolverParameters ResolverParameters = new ActionResolverParameters
		{
			UninstallRegKey = RegistryConstants.UNINSTALL_KEY,
			UninstallRegKey64 = RegistryConstants.UNINSTALL_64_KEY,
			RegKey = Constants.SOLLENIX_REGISTRY_KEY,
			ExecutablePath = Locations.SollenixExecutablePath,
			WindowsServiceName = StringTable.GetText53(),
			ClientMutexId = StringTable.GetText54(),
			SvcProcessName = StringTable.GetText55(),
		};
	}
}
