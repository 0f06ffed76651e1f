/*
 * Sets the current thread's culture and UI culture to a given locale, doing nothing when the
 * locale is null or already current.
 */
using System.Globalization;
using System.Threading;

namespace Sollenix.Commons.Threading
{
    public static class ThreadUtils
    {
        public static void VerifyThreadLocale(string locale)
        {
            if (locale == null) return;
            // An unknown culture name makes the CultureInfo constructor throw.
            VerifyThreadLocale(new CultureInfo(locale));
        }

        public static void VerifyThreadLocale(CultureInfo locale)
        {
            if (locale == null || Equals(Thread.CurrentThread.CurrentCulture, locale)) return;
            Thread.CurrentThread.CurrentCulture = locale;
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
        }
    }
}
