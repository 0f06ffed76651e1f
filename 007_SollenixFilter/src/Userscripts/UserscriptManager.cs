using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Api;
using Sollenix.Filter.Properties;
using Sollenix.Filter.Rules;
using Sollenix.Filter.Rules.Misc;
using Sollenix.Global.Model.Userscripts;

namespace Sollenix.Filter.Userscripts
{
	/// <summary>
	/// Userscript interface. InjecterInterface depends on this interface
	/// </summary>
	public class UserscriptManager : IUserscriptManager
	{
		#region Private fields

		private readonly object m_SynchRoot = new object();

		private readonly ReaderWriterLockSlim m_ReaderWriterLock = new ReaderWriterLockSlim();
		private readonly Dictionary<string, IUserscript> m_Userscripts;

		/// <summary>
		/// Userscript template
		/// </summary>
		private const string TEMPLATE_FILE_NAME = "userscriptTemplate.js";
		private StringTemplate m_UserscriptTemplate;

		#endregion

		#region Public methods

		/// <summary>
		/// Creates new instance of UserscriptManager
		/// </summary>
		public UserscriptManager()
		{
			m_Userscripts = new Dictionary<string, IUserscript>();
			m_UserscriptTemplate = new StringTemplate(Resources.userscriptTemplate);
		}

		/// <summary>
		/// Adds userscript to the list of userscripts
		/// </summary>
		/// <param name="userscript">Userscript to add</param>
		public void AddUserscript(IUserscript userscript)
		{
			if (userscript == null)
			{
				throw new System.ArgumentNullException("userscript");
			}

			m_ReaderWriterLock.EnterWriteLock();

			try
			{
				m_Userscripts.Add(userscript.Name, userscript);
			}
			finally
			{
				m_ReaderWriterLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Removes userscript from list of userscripts
		/// </summary>
		/// <param name="userscriptName">Name of userscript to remove</param>
		public void RemoveUserscript(string userscriptName)
		{
			if (string.IsNullOrEmpty(userscriptName))
			{
				throw new System.ArgumentNullException("userscriptName");
			}

			m_ReaderWriterLock.EnterWriteLock();

			try
			{
				var userscript =
					m_Userscripts.Where(addedUserscript => addedUserscript.Value.Name == userscriptName).
						Select(addedUserscript => new {Key = addedUserscript.Key, Value = addedUserscript.Value}).
						FirstOrDefault();

				if (userscript != null)
				{
					m_Userscripts.Remove(userscript.Key);
				}
			}
			finally
			{
				m_ReaderWriterLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Checks filtering context and if injection is modified (FilteringManager.UserscriptsLastModifiedTime != TS in context) returns true
		/// </summary>
		/// <param name="filteringContext"></param>
		/// <returns></returns>
		public bool IfInjectionModified(FilteringContext filteringContext)
		{
			var tsParam = CollectionUtils.SafeGetValue(filteringContext.Request.Parameters, "ts");

			if (string.IsNullOrEmpty(tsParam))
				return true;

			return !string.Equals(tsParam, FilteringServiceLocator.FilteringManager.UserscriptsLastModifiedTime.ToString());
		}

		/// <summary>
		/// Builds url change date and match rules
		/// </summary>
		/// <param name="requestUrl">Request url</param>
		/// <returns>Url to injection</returns>
		public string BuildInjectionUrl(string requestUrl)
		{
			m_ReaderWriterLock.EnterReadLock();

			try
			{
				if (m_Userscripts.Count == 0)
					return null;

				var parameters = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("ts", FilteringServiceLocator.FilteringManager.UserscriptsLastModifiedTime.ToString()) };
				bool hasMatchingScripts = false;
				foreach (var userscript in m_Userscripts)
				{
					if (IsMatchUrl(requestUrl, userscript.Value))
					{
						var name = userscript.Key;
						var encodedName = UrlUtils.UrlEncode(name);
						var parameter = new KeyValuePair<string, string>("name", encodedName);
						parameters.Add(parameter);

						hasMatchingScripts = true;
					}
				}

				if (!hasMatchingScripts)
					return null;

				var query = UrlUtils.DictionaryToQuery(parameters, "&");
				var urlString = string.Format("//{0}{1}?{2}", InjectionSettings.InjectionDomainName, "/sollenix-ajax-api/injections/userscripts.js", query);
				return FilteringGlobalSettings.WrapScriptLink(urlString);
			}
			finally
			{
				m_ReaderWriterLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Builds content to inject
		/// </summary>
		/// <param name="gmStorage">Gm storage instance</param>
		/// <param name="userscriptToBuild">List of userscript name encoded in base64</param>
		/// <param name="userscriptsApiToken">Userscript API token</param>
		/// <param name="webSocketApiDomain">Userscript API WebSocket Api Domain</param>
		/// <param name="xhrDomain">Userscript API xhr domain name</param>
		/// <returns>Content to inject in string representation</returns>
		public string BuildInjectionContent(IGmStorage gmStorage, IEnumerable<string> userscriptToBuild, string userscriptsApiToken, string webSocketApiDomain, string xhrDomain)
		{
			m_ReaderWriterLock.EnterReadLock();

			try
			{
				if (userscriptToBuild == null || !userscriptToBuild.Any())
					return string.Empty;

				var userscripts = new List<UserscriptInjection>();

				foreach (var userscriptNameToBuild in userscriptToBuild)
				{
					var scriptName = UrlUtils.UrlDecode(userscriptNameToBuild);
					var userscript = CollectionUtils.SafeGetValue(m_Userscripts, scriptName);

					if (userscript != null)
					{
						var userscriptInjection = new UserscriptInjection
						{
							Content = BuildUserscriptContent(userscript),
							Settings = userscript.UserscriptApiSettings.GetSettingsCollection(),
							Data = gmStorage.GetUserscriptProperties(userscript.Name)
						};
						userscripts.Add(userscriptInjection);
					}
				}

				var context = new Dictionary<string, string>
				{
					{"leftToken", BrowserApi.LEFT_TOKEN},
					{"rightToken", BrowserApi.RIGHT_TOKEN},
					{"authToken", userscriptsApiToken},
					{"userscripts", JsonUtils.Serialize<List<UserscriptInjection>>(userscripts)},
					{"webSocketDomain", webSocketApiDomain},
					{"xhrDomain", xhrDomain}
				};
				return m_UserscriptTemplate.Apply(context);
			}
			finally
			{
				m_ReaderWriterLock.ExitReadLock();
			}
		}

		#endregion

		#region Private match methods

		/// <summary>
		/// Checks if url is matching to userscript
		/// </summary>
		/// <param name="url">Url to check</param>
		/// <param name="userscript">Userscript to check</param>
		/// <returns>True if url matches to userscript</returns>
		private bool IsMatchUrl(string url, IUserscript userscript)
		{
			var isExcluded = CheckExcludes(url, userscript);
			bool? isMatched = CheckMatches(url, userscript);
			var isIncluded = CheckIncludes(url, userscript);

			//if url in exclude section return false
			if (isExcluded == true)
				return false;

			// if url is not excluded and (includes, matches or both are true) return true
			if ((isMatched == true || isIncluded == true))
				return true;

			//if url is not excluded and both includes and matches are not passed, return true
			if (isExcluded != true && isMatched == null && isIncluded == null)
				return true;

			// If selector is not fitted to metadata section return false
			return false;
		}

		/// <summary>
		/// Checks run @exclude sections
		/// </summary>
		/// <param name="url">Url to check</param>
		/// <param name="userscript">Userscript to check</param>
		/// <returns>True if url is in exclude</returns>
		private bool? CheckExcludes(string url, IUserscript userscript)
		{
			if (userscript.Exclude.IsNullOrEmpty())
				return null;

			return userscript.Exclude.Any(exclude => exclude.IsMatchWildcard(url));
		}

		/// <summary>
		/// Checks run @include sections
		/// </summary>
		/// <param name="url">Url to check</param>
		/// <param name="userscript">Userscript to check</param>
		/// <returns>True if url is in include. False if url is not in include, and null if there are no includes</returns>
		private bool? CheckIncludes(string url, IUserscript userscript)
		{
			if (userscript.Include.IsNullOrEmpty())
				return null;

			return userscript.Include.Any(include => include.IsMatchWildcard(url));
		}

		/// <summary>
		/// Checks run @match sections
		/// </summary>
		/// <param name="url">Url to check</param>
		/// <param name="userscript">Userscript to check</param>
		/// <returns>True if url is in matches. False if url is not in include, and null if there are no matches</returns>
		private bool? CheckMatches(string url, IUserscript userscript)
		{
			if (userscript.Match.IsNullOrEmpty())
				return null;

			return userscript.Match.Any(match => match.IsMatchWildcard(url));
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Builds userscript content
		/// </summary>
		/// <param name="userscript">Userscript</param>
		/// <returns>String representation of content</returns>
		private string BuildUserscriptContent(IUserscript userscript)
		{
			var sb = new StringBuilder();

			if (!userscript.Requires.IsNullOrEmpty())
			{
				foreach (var require in userscript.Requires)
				{
					sb.AppendLine(require);
				}
			}
			else
			{
				sb.AppendLine("/* No requires */");
			}

			sb.AppendLine(userscript.Content);

			return sb.ToString();
		}

		/// <summary>
		/// Checks for any modifications in template code
		/// </summary>
		private void CheckForRefreshUserscriptTemplate()
		{
			lock (m_SynchRoot)
			{
				if (!File.Exists(TEMPLATE_FILE_NAME))
				{
					return;
				}

				var templateSrc = File.ReadAllText(TEMPLATE_FILE_NAME);
				m_UserscriptTemplate = new StringTemplate(templateSrc);
			}
		}

		#endregion
	}
}
