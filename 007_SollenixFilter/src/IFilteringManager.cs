namespace Sollenix.Filter
{
	using Sollenix.Filter.Api;
	using Sollenix.Filter.StealthMode;

	/// <summary>
	/// Filtering manager interface
	/// </summary>
	public interface IFilteringManager
	{
		/// <summary>
		/// Gets the value indicating whether the browser cache should be suppressed.
		/// CONS: Browser caches are suppressed and site loading is slower because the resources are re-fetched
		/// </summary>
		// Browser will re-download always, not use local cache
		bool ShouldSuppressBrowserCache { get; }

		/// <summary>
		/// Configures the manager
		/// </summary>
		/// <param name="filteringConfiguration">Filtering configuration</param>
		void Configure(FilteringConfiguration filteringConfiguration);

		/// <summary>
		/// Adds custom rule.
		/// </summary>
		/// <param name="ruleText">Rule text</param>
		/// <param name="filterId">Filter identifier, use 0 for User rules filter</param>
		void AddRule(string ruleText, int filterId);

		/// <summary>
		/// Removes the rule from filtering engine.
		/// </summary>
		/// <param name="ruleText">Rule text to remove</param>
		void RemoveRule(string ruleText);

		/// <summary>
		/// Last time when we reloaded the rules
		/// </summary>
		long LastModifiedTime { get; }

		/// <summary>
		/// Last time when we reloaded the userscript
		/// </summary>
		long UserscriptsLastModifiedTime { get; set; }

		/// <summary>
		/// Gets browser api instance to control desktop app from browser extension
		/// </summary>
		BrowserApi BrowserApi { get; }

		/// <summary>
		/// Gets outgoing (request) http filter, responsible for the outcoming http traffic management
		/// </summary>
		HttpRequestFilter HttpRequestFilter { get; }

		/// <summary>
		/// Gets incoming (response) http filter, responsible for the incoming http traffic management
		/// </summary>
		HttpResponseFilter HttpResponseFilter { get; }

		/// <summary>
		/// Gets stealth mode filter for HTTP requests and responses
		/// </summary>
		StealthModeFilter StealthModeFilter { get; }

		/// <summary>
		/// Gets the injection manager instance
		/// </summary>
		IInjectionManager InjectionManager { get; }

		/// <summary>
		/// Gets the value indicating whether filtering engine is enabled
		/// </summary>
		bool IsEnabled { get; }
	}
}
