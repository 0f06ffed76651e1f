namespace Sollenix.Commons.Utils
{
	/// <summary>
	/// Boolean helpers
	/// </summary>
	public static class BooleanUtils
	{
		/// <summary>
		/// String to bool
		/// </summary>
		/// <param name="str">String value</param>
		/// <returns>True if the value means 'true'</returns>
		public static bool ToBoolean(string str)
		{
			if(string.IsNullOrEmpty(str))
				return false;

			// Case and surrounding whitespace are ignored, so " Yes " is true. Any other text,
			// such as "on" or "2", is false.
			var lower = str.ToLower().Trim();

			return lower == "true" || lower == "yes" || lower == "1";
		}
	}
}
