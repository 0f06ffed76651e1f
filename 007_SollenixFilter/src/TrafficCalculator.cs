/*
 * Estimates bytes saved by blocked items. Each URL rule, or content rule for img, iframe, object
 * or script, counts as a random size in kilobytes, and sequences of rules or element-rule pairs
 * are summed. Null input or any other kind of rule counts as zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Filter
{
	internal class TrafficCalculator
	{
		private const int MIN_URL_FILTER_KB = 2;
		private const int MAX_URL_FILTER_KB = 15;

		private const int MIN_IMG_FILTER_KB = 2;
		private const int MAX_IMG_FILTER_KB = 15;

		private const int MIN_OBJECT_FILTER_KB = 2;
		private const int MAX_OBJECT_FILTER_KB = 25;

		private const int MIN_SCRIPT_FILTER_KB = 2;
		private const int MAX_SCRIPT_FILTER_KB = 25;

		private static readonly Random GENERATOR = new Random();

		public static long Calculate(IEnumerable<FilterRule> filterRules)
		{
			if (filterRules == null)
			{
				return 0;
			}
			return filterRules.Sum(rule => Calculate(rule));
		}

		public static long Calculate(IEnumerable<HtmlElementRulePair> elementRulePairs)
		{
			if (elementRulePairs == null)
			{
				return 0;
			}
			return elementRulePairs.Sum(pair => Calculate(pair.FilterRule));
		}

		public static long Calculate(FilterRule rule)
		{
			if (rule == null)
			{
				return 0;
			}
			// Content rules are tested first, so a rule passing both type checks is priced by its
			// tag.
			if (rule is ContentFilterRule)
			{
				return CalculateContentFilterRule((ContentFilterRule)rule);
			}
			if (rule is UrlFilterRule)
			{
				return CalculateUrlFilterRule((UrlFilterRule)rule);
			}
			return 0;
		}

		private static long CalculateUrlFilterRule(UrlFilterRule rule)
		{
			// Random.Next excludes the upper bound, so this yields 2 to 14 KB, that is 2048 to
			// 14336 bytes.
			return GENERATOR.Next(MIN_URL_FILTER_KB, MAX_URL_FILTER_KB) * 1024;
		}

		private static long CalculateContentFilterRule(ContentFilterRule rule)
		{
			switch (rule.TagName)
			{
				case "img":
				case "iframe":
					return GENERATOR.Next(MIN_IMG_FILTER_KB, MAX_IMG_FILTER_KB) * 1024;

				case "object":
					// Objects, like scripts below, range from 2 to 24 KB, that is 2048 to 24576
					// bytes.
					return GENERATOR.Next(MIN_OBJECT_FILTER_KB, MAX_OBJECT_FILTER_KB) * 1024;

				case "script":
					return GENERATOR.Next(MIN_SCRIPT_FILTER_KB, MAX_SCRIPT_FILTER_KB) * 1024;
			}

			// Any other tag name counts as zero.
			return 0;
		}
	}
}
