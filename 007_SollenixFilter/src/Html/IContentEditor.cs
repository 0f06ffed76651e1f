namespace Sollenix.Filter.Html
{
	/// <summary>
	/// Substitution content contract
	/// </summary>
	public interface IContentEditor
	{
		/// <summary>
		/// Gets range to remove for element or null if it shouldn't be removed
		/// </summary>
		/// <param name="element">Html element</param>
		/// <returns>Content range</returns>
		ContentRange CheckRemovedRange(HtmlElement element);

		/// <summary>
		/// Gets end tag injection for element or null if should be skipped
		/// </summary>
		/// <param name="element">Html element</param>
		/// <returns>Content injection</returns>
		ContentInjection CheckEndTagInjection(HtmlElement element);

		/// <summary>
		/// Gets start tag injection for element or null if should be skipped
		/// </summary>
		/// <param name="element">Html element</param>
		/// <returns>Content injection</returns>
		ContentInjection CheckStartTagInjection(HtmlElement element);
	}
}
