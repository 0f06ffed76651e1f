using System.Collections.Generic;
using Newtonsoft.Json;

namespace Sollenix.Filter.Userscripts
{
	/// <summary>
	/// Contains userscript script and settings
	/// </summary>
	public class UserscriptInjection
	{
		/// <summary>
		/// Gets or sets the settings
		/// </summary>
		[JsonProperty(PropertyName = "settings")]
		public Dictionary<string, object> Settings { set; get; }

		/// <summary>
		/// Gets or sets the data
		/// </summary>
		[JsonProperty(PropertyName = "data")]
		public Dictionary<string, string> Data { set; get; }

		/// <summary>
		/// Gets or sets the content
		/// </summary>
		[JsonProperty(PropertyName = "content")]
		public string Content { set; get; }
	}
}
