namespace Sollenix.Filter.SearchEngine
{
	/// <summary>
	/// Search engine types
	/// </summary>
	public enum SearchEngine
	{
		/// <summary>
		/// No search engine
		/// </summary>
		None,

		/// <summary>
		/// Google
		/// </summary>
		Google,

		/// <summary>
		/// Yandex
		/// </summary>
		Yandex,

		/// <summary>
		/// Yahoo
		/// </summary>
		Yahoo,

		/// <summary>
		/// Bing
		/// </summary>
		Bing,

		/// <summary>
		/// Baidu
		/// </summary>
		Baidu,

		/// <summary>
		/// Aol
		/// </summary>
		Aol,

		/// <summary>
		/// DuckDuckGo
		/// </summary>
		DuckDuckGo,

		/// <summary>
		/// Ask
		/// </summary>
		Ask,

		/// <summary>
		/// Seznam
		/// </summary>
		Seznam,

		/// <summary>
		/// MailRu
		/// </summary>
		MailRu,
	}
}
