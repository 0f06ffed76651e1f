/*
 * Holds one filtering-log entry for a cookie rule. It extends LogRule with the cookie's original
 * and modified string pairs and two flags, whitelist and stealth mode. Every property is a plain
 * field-backed get/set with no checks.
 */
using System.Collections.Generic;

namespace Sollenix.Global.Model.FilteringLog
{
	public class LogCookieRule : LogRule
	{
		private bool isWhiteListRule;

		private bool isStealthMode;

		private KeyValuePair<string, string> original;

		private KeyValuePair<string, string> modified;

		public bool IsWhiteListRule
		{
			get
			{
				return isWhiteListRule;
			}
			set
			{
				isWhiteListRule = value;
			}
		}

		public bool IsStealthMode
		{
			get
			{
				return isStealthMode;
			}
			set
			{
				isStealthMode = value;
			}
		}

		public KeyValuePair<string, string> Original
		{
			get
			{
				return original;
			}
			set
			{
				original = value;
			}
		}

		public KeyValuePair<string, string> Modified
		{
			get
			{
				return modified;
			}
			set
			{
				modified = value;
			}
		}
	}
}
