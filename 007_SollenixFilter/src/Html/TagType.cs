namespace Sollenix.Filter.Html
{
	/// <summary>
	/// HTML tag types
	/// </summary>
	public enum TagType
	{
		/// <summary>
		/// Start tag (includes tags like start + end e.g. div, script, etc.)
		/// </summary>
		StartTag,

		/// <summary>
		/// End tag
		/// </summary>
		EndTag,

		/// <summary>
		/// Void tags (like img => <img/>)
		/// </summary>
		Void
	}
}
