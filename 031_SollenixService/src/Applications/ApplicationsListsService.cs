using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using ProcessMeta = SolleNix.Utils.Windows.ProcessMeta;
using ProcessMetaHelper = SolleNix.Utils.Windows.ProcessMetaHelper;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Settings;
using Logger = SolleNix.Utils.Base.Logging.Logger;
using StringUtils = SolleNix.Utils.Base.Utils.StringUtils;

namespace Sollenix.Service.Applications
{
	/// <summary>
	/// Service that implements logic with Application Lists
	/// </summary>
	public class ApplicationsListsService : IApplicationsListsService
	{
		/// <summary>
		/// Storage that stores application lists by app type
		/// </summary>
		private readonly IApplicationsListsCacheService _applicationsListsCacheService;

		/// <summary>
		/// Initializes with <see cref="IApplicationsListsCacheService"/>
		/// </summary>
		public ApplicationsListsService(IApplicationsListsCacheService cacheService)
		{
			_applicationsListsCacheService = cacheService;
		}

		/// <summary>
		/// Returns true if passed application path corresponds to known application of the passed type
		/// </summary>
		/// <param name="appPath">Absolute path to application executable</param>
		/// <param name="knownApplicationType">The type of the known application list used to search</param>
		/// <returns>True if app is known</returns>
		public bool IsKnownApp(string appPath, KnownApplicationType knownApplicationType)
		{
			// Exceptions during matching are swallowed by TryMatch, so an error reads as "not
			// known".
			return TryMatch(appPath, knownApplicationType, out _);
		}

		/// <summary>
		/// Returns true if passed application path corresponds to known browser application
		/// </summary>
		/// <param name="appPath">Absolute path to application executable</param>
		/// <returns>True if app is a known browser</returns>
		public bool IsKnownBrowser(string appPath)
		{
			// Only the FilterHttps list is searched; an entry there counts as a browser only when
			// its IsBrowser flag is set.
			if (!TryMatch(appPath, KnownApplicationType.FilterHttps, out var knownBrowser))
			{
				Logger.Verbose("ApplicationsListsService::IsKnownBrowser:: app path {0} not found", appPath);
				return false;
			}

			// Check IsBrowser flag
			if (!knownBrowser.IsBrowser)
			{
				Logger.Verbose("ApplicationsListsService::IsKnownBrowser:: browser {0} is not a browser!", knownBrowser.Name);
				return false;
			}
			else
			{
				Logger.Verbose("ApplicationsListsService::IsKnownBrowser:: browser {0} successfully find", knownBrowser.Name);
			}

			return true;
		}

		/// <summary>
		/// Gets issue url for passed application
		/// </summary>
		/// <param name="appPath">Path to application</param>
		/// <param name="knownApplicationType"><see cref="KnownApplicationType"/></param>
		/// <returns>URL to issue</returns>
		public string GetKnownAppPublicIssueUrl(string appPath, KnownApplicationType knownApplicationType)
		{
			if (!TryMatch(appPath, knownApplicationType, out var knownApp) || knownApp == null)
			{
				Logger.Verbose("ApplicationsListsService::GetKnownAppPublicIssueUrl:: known app {0} with type {1} not found", appPath, knownApplicationType);
				return null;
			}

			// Empty string, not null, marks a matched app without an issue URL, which callers tell
			// apart from no match.
			return knownApp.PublicIssueUrl ?? string.Empty;
		}

		/// <summary>
		/// Gets list of aliases for app for which we trust passed root certificate aliases
		/// </summary>
		/// <param name="appPath">Path to the application</param>
		/// <returns>List of aliases</returns>
		public List<string> GetKnownAppTrustedRootCertificateAliases(string appPath)
		{
			if (!TryMatch(appPath, KnownApplicationType.FilterHttps, out var knownApp) || knownApp == null)
			{
				Logger.Verbose(
					"ApplicationsListsService::GetKnownAppTrustedRootCertificateAliases:: known app {0} with type {1} not found", appPath, KnownApplicationType.FilterHttps);
				return new List<string>();
			}

			var trustedAliases = knownApp.TrustedRootCertificateAliases;

			if (trustedAliases == null)
			{
				Logger.Warn("Q0035225 ApplicationsListsService::GetKnownAppTrustedRootCertificateAliases:: aliases is not loaded for the app {0} with type {1}", appPath, KnownApplicationType.FilterHttps);
				return new List<string>();
			}

			// A copy is returned so callers cannot change the cached app's alias list.
			return new List<string>(trustedAliases);
		}

		/// <summary>
		/// Try find known application
		/// </summary>
		/// <param name="path">Path to the application (should be executable file or directory with proper extracted application)</param>
		/// <param name="applicationType">Type of known application</param>
		/// <param name="knownApplication">Out, known application</param>
		/// <returns>True if found</returns>
		private bool TryMatch(string path, KnownApplicationType applicationType, out KnownApplication knownApplication)
		{
			try
			{
				Logger.Verbose("ApplicationsListsService::TryMatch:: try match {0} with type {1}", path, applicationType);

				// A directory is matched by install path conditions, a file by executable name and
				// file meta.
				if (FileUtils.IsDirectory(path))
				{
					var result = TryMatchExtractedApp(path, applicationType, out knownApplication);
					Logger.Verbose("ApplicationsListsService::TryMatch:: matching with directory {0} complete. Result: {1}. Type: {2}", path, result, applicationType);
					return result;
				}

				var match = TryMatchExecutableFile(path, applicationType, out knownApplication);
				Logger.Verbose("ApplicationsListsService::TryMatch:: matching with file {0} complete. Result: {1}. Type: {2}", path, match, applicationType);
				return match;
			}
			catch (Exception ex)
			{
				// Any failure, such as unreadable file meta, is logged quietly and treated as no
				// match with a null app.
				Logger.QuietWarn(ex, "ApplicationsListsService::TryMatch:: exception {0}", ex.Message);
				knownApplication = null;
				return false;
			}
		}

		/// <summary>
		/// Try find known application by the directory of an extracted application
		/// </summary>
		/// <param name="executablePath">Directory path</param>
		/// <param name="applicationType">Known application list type</param>
		/// <param name="knownApplication">Matched known application</param>
		/// <returns>True if matched</returns>
		private bool TryMatchExtractedApp(string executablePath, KnownApplicationType applicationType, out KnownApplication knownApplication)
		{
			knownApplication = null;

			var knownApplications = _applicationsListsCacheService.GetKnownApplications(applicationType);

			foreach (var app in knownApplications)
			{
				if (!IsAppExecutableFilePathMatch(executablePath, app))
				{
					continue;
				}

				knownApplication = app;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Try to find known application by executable file path
		/// </summary>
		/// <param name="executablePath">Executable file path</param>
		/// <param name="applicationType">Known application list type</param>
		/// <param name="knownApplication">Matched known application</param>
		/// <returns>True if matched</returns>
		private bool TryMatchExecutableFile(string executablePath, KnownApplicationType applicationType, out KnownApplication knownApplication)
		{
			knownApplication = null;

			var knownApplications = _applicationsListsCacheService.GetKnownApplications(applicationType);
			Logger.Verbose("ApplicationsListsService::TryMatchExecutableFile:: {0} records with type {1}",
				knownApplications?.Count, applicationType);

			// File name is for optimization
			var filePathFileName = Path.GetFileName(executablePath);
			// Filtering by file name first, compared ignoring case, limits the costlier file meta
			// read to candidates.
			var knownAppByExecutableNames =
				knownApplications.Where(x => x.ExecutableNames.Exists(name =>
					StringUtils.EqualsIgnoreCase(name, filePathFileName)));

			Logger.Verbose("ApplicationsListsService::TryMatchExecutableFile:: matching with file {0} complete. Matches {1}. Type: {2}", executablePath, knownAppByExecutableNames.Count(), applicationType);

			// Meta is read once, even when no candidate matched, and reused for every candidate.
			var processMeta = FileUtils.GetFileMeta(executablePath);

			foreach (var app in knownAppByExecutableNames)
			{
				if (IsAppProcessMetaMatch(processMeta, app))
				{
					knownApplication = app;
					return true;
				}

				Logger.Verbose("ApplicationsListsService::TryMatchExecutableFile:: meta check failed. Executable path {0}, app name: {1}", executablePath, app.Name);
			}

			return false;
		}

		/// <summary>
		/// Ends directory path with directory separator
		/// </summary>
		/// <param name="directoryPath">Directory path</param>
		/// <returns>String which represents path to directory, which ends with directory separator</returns>
		private static string EndDirectoryPath(string directoryPath)
		{
			// Trimming then adding one backslash makes "C:\App" and "C:\App\" both become
			// "C:\App\", so "C:\AppX\..." patterns do not match as a prefix.
			return directoryPath.TrimEnd('\\') + '\\';
		}

		/// <summary>
		/// Checks path to know application
		/// </summary>
		/// <param name="executablePath">Path to executable</param>
		/// <param name="app"><see cref="KnownApplication"/> to match</param>
		/// <returns>True if match</returns>
		private static bool IsAppExecutableFilePathMatch(string executablePath, KnownApplication app)
		{
			var endedPath = EndDirectoryPath(executablePath);

			foreach (var appInstallCondition in app.InstalledConditions.Where(x =>
				x.Type == ApplicationInstalledCondition.ConditionType.FilePath))
			{
				// Patterns may hold environment variables such as %ProgramFiles%, expanded before
				// the prefix check.
				var pattern = Environment.ExpandEnvironmentVariables(appInstallCondition.Pattern);

				// A match needs the expanded pattern to start with the directory, so the pattern
				// names a file inside it.
				if (!pattern.StartsWithIgnoreCase(endedPath))
				{
					continue;
				}

				Logger.Verbose("ApplicationsListsService::IsAppExecutableFilePathMatch:: {0} matches pattern {1}", 
					executablePath, pattern);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks file description and file path for appropriate file meta
		/// </summary>
		/// <param name="processMeta">Meta information about process file</param>
		/// <param name="knownApplication">Known application entry</param>
		/// <returns>True if matches</returns>
		private static bool IsAppProcessMetaMatch(ProcessMeta processMeta, KnownApplication knownApplication)
		{
			return ProcessMetaHelper.IsAppProcessMetaDescriptionMatch
			(
				processMeta,
				knownApplication.FileDescription,
				true
			) &&
			(string.IsNullOrEmpty(knownApplication.AbsolutePath) ||
			 ProcessMetaHelper.IsAppProcessMetaPathMatch(
				 processMeta,
				 knownApplication.AbsolutePath,
				 true
			 ));
		}
	}
}
