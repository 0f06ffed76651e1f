/*
 * Builds the absolute paths and download addresses the application uses, most of them under a
 * product subfolder of the machine-wide application data folder. Getters recompute their path on
 * every read instead of caching it. Some getters create their directory as they go, so reading
 * ProgramDataDirectory or a log directory property changes the file system. Deeper paths chain
 * through ProgramDataDirectory and LogDirectoryLocation, so the folder tree is created top down as
 * those properties are read. Download addresses join a fixed base to the first three characters of
 * the product version.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Sollenix.Commons.App;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Windows;

namespace Sollenix.Domain
{
	public static class Locations
	{
		private const string RootFolder = "Sollenix";

		public const string ASSISTANT_URL = "http://assistant.example/release/";

		private const string InstalledSubfolder = "installed";

		private const string DatabaseFile = "dbase.s3db";

		private const string SafebrowsingDatabaseFile = "sfbr.s3db";

		private const string ServiceSubfolder = "service";

		private const string AgentSubfolder = "agent";

		private const string TestSubfolder = "test";

		private const string DefaultSubfolder = "default";

		private const string LogsSubfolder = "Logs";

		private const string VersionFile = "version.xml";

		private const string AssistantDirectory = "Update2343200959509";

		private const string InitConfigFile = "init.dat";

		private const string LocaleFileName = "locale.dat";

		public const string LOG_FILE_UPDATE_NAME = "update.log";

		private const string AgentLogFileNameFormat = "agent_{0}";

		private const string UserscriptsSubfolder = "userscripts";

		/// <summary>
		/// Resolves to the same folder as ProgramDataDirectory but never creates it, so the path
		/// may not exist yet.
		/// </summary>
		public static string UpdateDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Sollenix");
			}
		}

		public static string InitializeFlagFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "init.dat");
			}
		}

		public static string LocaleFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "locale.dat");
			}
		}

		/// <summary>
		/// Returns the parent of the current user's profile folder, reading WIN_USER_PROFILE first
		/// and USERPROFILE only when the first is unset. For example, C:\Users\name gives C:\Users.
		/// It returns null when neither variable is set or the value is empty. It also returns null
		/// when the parent path is four characters or shorter, and on any exception, such as when
		/// Directory.GetParent gives null for a root.
		/// </summary>
		public static string UsersDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string text = default(string);
				try
				{
					object obj = Environment.GetEnvironmentVariable("WIN_USER_PROFILE");
					if (obj == null)
					{
						obj = Environment.GetEnvironmentVariable("USERPROFILE");
					}
					text = (string)obj;
					if (string.IsNullOrEmpty(text))
					{
						return null;
					}
					text = Directory.GetParent(text).FullName;
					if (text.Length > 4)
					{
						return text;
					}
					return null;
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Creates the folder if it is missing, so every path built on it can assume the folder
		/// exists. A CreateDirectory failure, such as access denied, is not caught and reaches
		/// every dependent property.
		/// </summary>
		public static string ProgramDataDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Sollenix");
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
				return text;
			}
		}

		public static string AssistantFilesDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "Update2343200959509");
			}
		}

		public static string AssistantFilesDirectoryTemp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "Update2343200959509");
			}
		}

		public static string AssistantVersionFilePath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(AssistantFilesDirectory, "version.xml");
			}
		}

		public static string AssistantVersionFileTemp
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(AssistantFilesDirectoryTemp, "version.xml");
			}
		}

		private static string GetAssistantPath
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return "http://assistant.example/release/" + ApplicationUtils.ProductVersion.Substring(0, 3) + "/";
			}
		}

		public static string AssistantDefaultUrl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetAssistantPath + "Sollenix.Assistant.msix";
			}
		}

		/// <summary>
		/// Puts the given id as an extra path segment between the versioned base and the package
		/// name, without validating or escaping it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetAssistantAffilateUrl(string webMasterId)
		{
			return GetAssistantPath + webMasterId + "/Sollenix.Assistant.msix";
		}

		public static string AssistantTestUrl
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetAssistantPath + "/test/Sollenix.Assistant.msix";
			}
		}

		/// <summary>
		/// Reading this creates ProgramDataDirectory first and then its Logs child, if either is
		/// missing.
		/// </summary>
		public static string LogDirectoryLocation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string text = Path.Combine(ProgramDataDirectory, "Logs");
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
				return text;
			}
		}

		/// <summary>
		/// Prefers the temp directory from WindowsTools. If that call throws, it logs a warning and
		/// falls back to ProgramDataDirectory, which is not guarded and can itself throw.
		/// </summary>
		public static string InstallationFile
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				try
				{
					return Path.Combine(WindowsTools.GetTempPath(), "installed");
				}
				catch (Exception ex)
				{
					Logger.Warn("Failed to get temp dir. Fallback to ProgramData. {0}", new object[1] { ex });
					return Path.Combine(ProgramDataDirectory, "installed");
				}
			}
		}

		public static string DatabaseLocation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "dbase.s3db");
			}
		}

		/// <summary>
		/// Unlike the other data files, this one sits in the running application's base directory
		/// rather than ProgramDataDirectory, although it has the same file name as
		/// InitializeFlagFile.
		/// </summary>
		public static string InitConfigLocation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "init.dat");
			}
		}

		public static string SafebrowsingDatabaseLocation
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "sfbr.s3db");
			}
		}

		/// <summary>
		/// Reading this creates the ProgramData, Logs and service folders in turn, as needed.
		/// </summary>
		public static string ServiceLogDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string text = Path.Combine(LogDirectoryLocation, "service");
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
				return text;
			}
		}

		public static string AgentLogDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string text = Path.Combine(LogDirectoryLocation, "agent");
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
				return text;
			}
		}

		public static string InstalledUserscriptsDirectory
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Path.Combine(ProgramDataDirectory, "userscripts");
			}
		}

		/// <summary>
		/// Uses local time to the second, so two calls in the same second return the same name. No
		/// extension is appended.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string CreateAgentLogFileName()
		{
			return string.Format("agent_{0}", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
		}
	}
}
