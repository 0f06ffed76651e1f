/*
 * Converts text to int or long, returning a default, 0 unless one is given, when the text does not
 * parse.
 */
using System;

namespace Sollenix.Commons.Utils
{
    public static class NumberUtils
    {
        public static int ToInt(string text)
        {
            return ToInt(text, 0);
        }

        public static int ToInt(string text, int defaultValue)
        {
            int value;
            // TryParse fails on null, empty, non-numeric or out-of-range text, so, for example,
            // "99999999999" gives defaultValue.
            return Int32.TryParse(text, out value) ? value : defaultValue;
        }

        public static long ToLong(string text)
        {
            return ToLong(text, 0);
        }

        public static long ToLong(string text, long defaultValue)
        {
            long value;
            return Int64.TryParse(text, out value) ? value : defaultValue;
        }
    }
}
