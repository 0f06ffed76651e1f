namespace Sollenix.Filter
{
	using Sollenix.Filter.Http;

	/// <summary>
	/// Injection manager interface
	/// </summary>
	public interface IInjectionManager
	{
		/// <summary>
		/// Gets or sets web socket api domain
		/// If null or empty, then no web socket messaging supported
		/// </summary>
		string WebSocketApiDomain { get; set; }

		/// <summary>
		/// Finds injection content for the specified filtering context
		/// </summary>
		/// <param name="filteringContext">Filtering context</param>
		/// <returns>Http response</returns>
		HttpBlockedResponse FindInjectionContent(FilteringContext filteringContext);
	}
}
