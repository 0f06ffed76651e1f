using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using SolleNix.Utils.Network;
using Sollenix.Global.Localization;
using Sollenix.Global.Settings;

namespace Sollenix.UI.Converters
{
    /// <summary>
    /// Turns a ContentType flags value into one description taken from the static contentTypes map.
    /// </summary>
    public class ContentTypeToDescriptionConverter : IValueConverter
    {
        #region Fields

        private static readonly Dictionary<ContentType, string> contentTypes;

        #endregion

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A value that cannot be unboxed as ContentType, null included, lands in the catch
                // and yields null.
                var type = (ContentType)value;

                var ret = "";
                // Each matching flag overwrites ret, so with several flags set the entry the
                // dictionary enumerates last wins. No match leaves an empty string.
                foreach (var cType in contentTypes)
                {
                    if ((type & cType.Key) != 0)
                    {
                        ret = cType.Value;
                    }
                }

                return ret;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
