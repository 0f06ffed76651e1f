/*
 * Builds the settings a userscript receives at injection time as a string-keyed dictionary that is
 * serialized to JSON. One constructor wraps an existing dictionary; the other fills a fresh one
 * from the script's metadata under the keys scriptInfo, grants, feedbackUrl, locale, appVersion
 * and nonce. The ApplicationId and LicenseStatus setters add further keys afterwards, so they must
 * be set before ToString or GetSettingsCollection is read if those values should appear.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Application;
using Sollenix.Commons.Utils;
using Sollenix.Global.Localization;
using Sollenix.Global.Model.Userscripts;
using Newtonsoft.Json;
using Localization = Sollenix.Commons.Culture.Localization;

namespace Sollenix.Filter.Userscripts
{
	/// <summary>
	/// Userscript API settings
	/// </summary>
	public class UserscriptApiSettings
	{
		#region Private fields

		/// <summary>
		/// This initializer only matters for the metadata constructor; the dictionary constructor
		/// replaces it.
		/// </summary>
		readonly Dictionary<string, object> m_ApiSettings = new Dictionary<string, object>();

		#endregion

		#region Constructor

		/// <summary>
		/// Public constructor
		/// </summary>
		/// <param name="apiSettings">Dictionary with API settings</param>
		public UserscriptApiSettings(Dictionary<string, object> apiSettings)
		{
			// The caller's dictionary is kept as is, not copied, so later setter calls also change
			// it.
			m_ApiSettings = apiSettings;
		}

		/// <summary>
		/// Public constructor
		/// </summary>
		/// <param name="userscriptInfo">Userscript info</param>
		public UserscriptApiSettings(UserscriptInfo userscriptInfo)
		{
			var options = new Dictionary<string, object>();
			var script = new Dictionary<string, object>();
			var scriptInfo = new Dictionary<string, object>();

			// An empty or missing run-at becomes "document-end"; any other value is lowercased, so
			// "Document-Start" becomes "document-start".
			options["run-at"] = string.IsNullOrEmpty(userscriptInfo.Meta.RunAt) ? "document-end" : userscriptInfo.Meta.RunAt.ToLower();
			options["noframes"] = userscriptInfo.Meta.IsNoFrames;

			script["options"] = options;
			script["name"] = userscriptInfo.Meta.Name;
			script["description"] = userscriptInfo.Meta.Description;
			script["namespace"] = userscriptInfo.Meta.Namespace;
			script["homepage"] = userscriptInfo.Meta.DownloadUrl;
			script["includes"] = userscriptInfo.Meta.Include;
			script["excludes"] = userscriptInfo.Meta.Exclude;
			script["matches"] = userscriptInfo.Meta.Match;
			// Formats the update time as date and time joined by an underscore, with dashes
			// instead of colons so the value has no colons.
			script["lastUpdated"] = userscriptInfo.LastUpdateTime.ToString("yyy-MM-dd_HH-mm-ss");
			script["version"] = userscriptInfo.Meta.Version;
			var resourcesList = new List<UserscriptApiSettingsResource>();
			// Each metadata resource becomes an object whose JSON keys are name, url, content and
			// type.
			foreach (var resource in userscriptInfo.Meta.Resource)
			{
				var resourceJson = new UserscriptApiSettingsResource(resource);
				resourcesList.Add(resourceJson);
			}
			script["resources"] = resourcesList;

			scriptInfo["script"] = script;
			scriptInfo["scriptWillUpdate"] = true;
			scriptInfo["scriptMetaStr"] = string.Empty;
			scriptInfo["version"] = ApplicationUtils.ProductVersion;
			// Only a shortened preview of the source is sent, cut to a limit of 70 with "..." as
			// the marker.
			scriptInfo["scriptSource"] = StringUtils.CutToMaximumLength(userscriptInfo.Meta.Content, 70, "...");
			scriptInfo["scriptUpdateURL"] = userscriptInfo.Meta.UpdateUrl;
			scriptInfo["isIncognito"] = false;
			scriptInfo["isPrivate"] = false;
			scriptInfo["scriptHandler"] = "SolleNix for Windows";

			m_ApiSettings["scriptInfo"] = scriptInfo;
			m_ApiSettings["grants"] = userscriptInfo.Meta.Grant;
			m_ApiSettings["feedbackUrl"] = "http://api.feedback.example";
			m_ApiSettings["locale"] = Localization.ApplicationLanguage.ToString();
			m_ApiSettings["appVersion"] = ApplicationUtils.ProductVersion;
			m_ApiSettings["nonce"] = FilteringGlobalSettings.Nonce;
		}

		#endregion
		#region Public COmmands

		/// <summary>
		/// Sets userscript API settings
		/// </summary>
		public string ApplicationId
		{
			// Write-only; each set adds or overwrites the key, so the last value wins, and the key
			// is absent until first set.
			set { m_ApiSettings["applicationId"] = value; }
		}

		/// <summary>
		/// Sets userscript API settings
		/// </summary>
		public string LicenseStatus
		{
			set { m_ApiSettings["licenseStatus"] = value; }
		}

		#endregion

		/// <summary>
		/// Builds content to validate settings
		/// </summary>
		public override string ToString()
		{
			// The output reflects the dictionary at call time, including any keys added through
			// the setters.
			return JsonUtils.Serialize(m_ApiSettings);
		}

		/// <summary>
		/// Gets settings collection
		/// </summary>
		/// <returns>Settings collection</returns>
		public Dictionary<string, object> GetSettingsCollection()
		{
			// Returns the live dictionary rather than a copy, so callers see and make changes in
			// place.
			return m_ApiSettings;
		}
	}

	/// <summary>
	/// Resource entry for the resources list; values are fixed by the constructor because the
	/// setters are private.
	/// </summary>
	public class UserscriptApiSettingsResource
	{
		public UserscriptApiSettingsResource(UserscriptResourceItem userscriptResourceItem)
		{
			Name = userscriptResourceItem.ResourceName;
			Url = userscriptResourceItem.ResourceUrl;
			Content = userscriptResourceItem.Content;
			ContentType = userscriptResourceItem.ContentType;
		}

		[JsonProperty(PropertyName = "name")]
		public string Name { get; private set; }

		[JsonProperty(PropertyName = "url")]
		public string Url { get; private set; }

		[JsonProperty(PropertyName = "content")]
		public string Content { get; private set; }

		[JsonProperty(PropertyName = "type")]
		public string ContentType { get; private set; }
	}
}
