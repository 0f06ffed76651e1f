namespace Sollenix.Commons.Lang
{
    /// <summary>
    /// Contains some useful methods for dealing with numbera.
    /// </summary>
    public static class NumberUtils
    {
		/// <summary>
		/// Parses <paramref name="text"/> and returns integer value or 0.
		/// </summary>
		public static int ToInt(string text)
		{
			// Null, empty, non-numeric or out-of-range text gives 0.
			return ToInt(text, 0);
		}

		/// <summary>
		/// Parses <paramref name="text"/> and returns integer value or <paramref name="defaultValue"/>.
		/// </summary>
		public static int ToInt(string text, int defaultValue)
		{
			int val;
			// Uses the current culture and allows surrounding whitespace and a sign; "2147483648"
			// overflows int and yields defaultValue.
			if (int.TryParse(text, out val))
				return val;
			return defaultValue;
		}

		/// <summary>
		/// Parses <paramref name="text"/> and returns long value or 0.
		/// </summary>
		public static long ToLong(string text)
		{
			return ToLong(text, 0);
		}

		/// <summary>
		/// Parses <paramref name="text"/> and returns long value or <paramref name="defaultValue"/>.
		/// </summary>
		public static long ToLong(string text, long defaultValue)
		{
			long val;
			// The same rules with the long range, so "2147483648" parses here.
			if (long.TryParse(text, out val))
				return val;
			return defaultValue;
		}
    }
}
