namespace Sollenix.Filter.Userscripts
{
	using Sollenix.Commons;
	using Sollenix.Filter.Http;
	using Sollenix.Http.Protocol;

	/// <summary>
	/// Global API for userscripts
	/// </summary>
	public interface IUserscriptApi
	{
		/// <summary>
		/// Calls update on the storage value by scriptName and key.
		/// Grant list should consist "GM_setValue" or it fails to call
		/// </summary>
		/// <param name="scriptName">Userscript name</param>
		/// <param name="key">Storage key</param>
		/// <param name="value">Value</param>
		/// <returns>Success or failure</returns>
		bool GmSetValue(string scriptName, string key, string value);

		/// <summary>
		/// Delete on the storage value by script name and key.
		/// Grant list should consist "GM_deleteValue" or it fails to call
		/// </summary>
		/// <param name="scriptName">Userscript name</param>
		/// <param name="key">Storage key</param>
		/// <returns>Success or failure</returns>
		bool GmDeleteValue(string scriptName, string key);

		/// <summary>
		/// Makes a proper http-request with the userscript filter rules applied.
		/// Grant list should consist "GM_xmlhttpRequest" or it fails to call
		/// </summary>
		/// <param name="scriptName">Userscript name</param>
		/// <param name="url">Url parameter from GM_xmlhttpRequest UserScriptObject</param>
		/// <param name="data">Data parameter</param>
		/// <param name="headers">Headers parameter</param>
		/// <param name="method">Method parameter</param>
		/// <param name="overridemimetype">Overridemimetype parameter</param>
		/// <param name="username">Username parameter</param>
		/// <param name="password">Password parameter</param>
		/// <param name="request">Original request.</param>
		/// <returns>HttpBlockedResponse</returns>
		HttpBlockedResponse GmXmlHttpRequest(string scriptName, string url, string data, string headers, string method, string overridemimetype, string username, string password, HttpRequest request);
	}
}
