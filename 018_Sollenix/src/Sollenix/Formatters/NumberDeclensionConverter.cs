/*
 * Turns a bound Int64 into a counted phrase. The three settable patterns go to
 * StringUtils.DeclOfNum, and the pattern it returns is used as a composite format string. The
 * number's text fills {0}, formatted by the optional ConverterParameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Sollenix.Commons.Culture;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Utils;
using StringUtils = Sollenix.Commons.Utils.StringUtils;

namespace Sollenix.Formatters
{
    [ValueConversion(typeof(Int64), typeof(string))]
    public class NumberDeclensionConverter : IValueConverter
    {
        /// <summary>
        /// These fields back the Declension properties and stay null until set. Any pattern
        /// DeclOfNum may choose must be set before Convert runs.
        /// </summary>
        private string declension1;
        private string declension2;
        private string declension5;

        #region Public methods

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Int64 v = (Int64)value;

            string format = parameter as string;

            // DeclOfNum picks one of the three patterns for the value and culture. string.Format
            // below throws if the picked pattern is null.
            string declValue = (string)StringUtils.DeclOfNum(v, culture, new string[] { Declension1, Declension2, Declension5 });

            // Example: with parameter "N0", if the pattern "{0} files" is chosen, 2000 becomes
            // "2,000 files" under an English current culture.
            string s = !string.IsNullOrEmpty(format) ? v.ToString(parameter as string) : v.ToString();

            return string.Format(declValue, s);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

        #endregion

        #region FormatPattern

        #region Declension1

        #region Declension1 : string

        public string Declension1
        {
            get { return declension1; }
            set { declension1 = value; }
        }

        #endregion

        #endregion

        #region Declension2

        #region Declension2 : string

        public string Declension2
        {
            get { return declension2; }
            set { declension2 = value; }
        }

        #endregion

        #endregion

        #region Declension5

        #region Declension5 : string

        public string Declension5
        {
            get { return declension5; }
            set { declension5 = value; }
        }

        #endregion

        #endregion

        #endregion
    }
}
