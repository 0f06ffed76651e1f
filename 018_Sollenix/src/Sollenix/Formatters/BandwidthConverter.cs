/*
 * Converts a byte count, which must arrive as a boxed long, into readable text using 1024-based
 * steps. Without a parameter it returns the number with its unit. A format parameter receives the
 * localized unit name as {0} and the number with its unit as {1}. The conversion works only in one
 * direction.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Sollenix.UI.Properties;

namespace Sollenix.Formatters
{
	[ValueConversion(typeof(long), typeof(string))]
	class BandwidthConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var intValue = (long)value;
			var format = parameter as string;
			if (!string.IsNullOrEmpty(format))
			{
				// Example: value 2048 with "{1} ({0})" combines Resources.KBytes and "2.00 kB".
				return string.Format(format, ConvertNoSuffix(intValue), ConvertWithSuffix(intValue));
			}
			return ConvertWithSuffix(intValue);
		}
		
		static string ConvertNoSuffix(long value)
		{
			if (value < 1024L)
				return value <= 1 ? Resources.Byte : Resources.Bytes;

			if (value < 1048576L)
				return value <= 1 ? Resources.KByte : Resources.KBytes;

			if (value < 1073741824L)
				return value <= 1 ? Resources.MByte : Resources.MBytes;

			if (value < 1099511627776)
				return value <= 1 ? Resources.GByte : Resources.GBytes;

			return Resources.TByte;
		}

		static string ConvertWithSuffix(long value)
		{
			if (value < 1024L)
			{
				return value.ToString("0B");
			}

			if (value < 1048576L)
			{
				// The unit letters are literal text in the custom format, so 1536 gives 1.5 and
				// then "1.50 kB".
				return Math.Round(value / 1024.0, 2).ToString("0.00 kB");
			}

			if (value < 1073741824L)
			{
				return Math.Round(value / 1024.0 / 1024.0, 2).ToString("0.00 MB");
			}

			// Sizes of 1 TiB and above still show in GB, so 2^40 gives "1024.00 GB".
			return Math.Round(value / 1024.0 / 1024.0 / 1024.0, 2).ToString("0.00 GB");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			
				// Converting back is unsupported and yields null.
				return null;
		}
	}
}
