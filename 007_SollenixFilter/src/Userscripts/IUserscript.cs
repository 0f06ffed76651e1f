namespace Sollenix.Filter.Userscripts
{
	using System.Collections.Generic;

	using Sollenix.Commons.Utils;

	/// <summary>
	/// Userscript interface
	/// </summary>
	public interface IUserscript
	{
		/// <summary>
		/// Gets userscript name
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets userscript content
		/// </summary>
		string Content { get; }

		/// <summary>
		/// Gets include Wildcard list, format: '@include *'
		/// </summary>
		List<Wildcard> Include { get; }

		/// <summary>
		/// Gets exclude Wildcard list, format: '@exclude *'
		/// </summary>
		List<Wildcard> Exclude { get; }

		/// <summary>
		/// Gets match Wildcard list, format: '@match *'
		/// </summary>
		List<Wildcard> Match { get; }

		/// <summary>
		/// Gets grant wildcard list, format: '@grant *'
		/// 'GM_getValue', 'GM_setValue' & 'GM_deleteValue' are corresponding on SolleNix API calls
		/// 'none' switches off API calls.
		/// </summary>
		List<string> Grant { get; }

		/// <summary>
		/// Gets or sets domain which should be permitted to send to and receive cross domain requests.
		/// </summary>
		List<string> Connect { get; set; }

		/// <summary>
		/// Gets or sets list of all required userscripts to run this userscript.
		/// </summary>
		List<string> Requires { get; set; }

		/// <summary>
		/// Gets UserScriptApiSettings
		/// </summary>
		UserscriptApiSettings UserscriptApiSettings { get; }
	}
}
