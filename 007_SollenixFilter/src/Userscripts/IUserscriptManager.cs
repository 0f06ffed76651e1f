namespace Sollenix.Filter.Userscripts
{
	using System.Collections.Generic;

	/// <summary>
	/// Interface of Userscript manager
	/// </summary>
	public interface IUserscriptManager
	{
		/// <summary>
		/// Adds userscript parameters to DataBase of SolleNix.
		/// </summary>
		/// <param name="userscript">Userscript whose parameters to be added to DB</param>
		void AddUserscript(IUserscript userscript);

		/// <summary>
		/// Removes userscript parameters from DataBase of SolleNix.
		/// </summary>
		/// <param name="userscriptName">Userscript whose parameters to be removed from DB</param>
		void RemoveUserscript(string userscriptName);

		/// <summary>
		/// Checks whether there have been any changes to userscripts from a given time.
		/// </summary>
		/// <param name="filteringContext">Filtering context</param>
		/// <returns>True, if modified, false otherwise.</returns>
		bool IfInjectionModified(FilteringContext filteringContext);

		/// <summary>
		/// Builds URL for userscript injections.
		/// </summary>
		/// <param name="requestUrl">Request URL</param>
		/// <returns>Url string</returns>
		string BuildInjectionUrl(string requestUrl);

		/// <summary>
		/// Build injection content string.
		/// </summary>
		/// <param name="gmStorage">GmStorage</param>
		/// <param name="userscriptToBuild">Userscript name whose content to be built</param>
		/// <param name="userscriptsApiToken">Token</param>
		/// <param name="webSocketApiDomain">WebSocket domain</param>
		/// <param name="xhrDomain">Xmlhttprequest doamin</param>
		/// <returns>Userscript content</returns>
		string BuildInjectionContent(
			IGmStorage gmStorage,
			IEnumerable<string> userscriptToBuild,
			string userscriptsApiToken,
			string webSocketApiDomain,
			string xhrDomain);
	}
}
