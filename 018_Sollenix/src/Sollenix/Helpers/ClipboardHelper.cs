using System;
using System.Threading;
using System.Windows;

namespace Sollenix.Helpers
{
    /// <summary>
    /// Helps to work with clipboard.
    /// </summary>
    public static class ClipboardHelper
    {
        private const int MAX_RETRY_COUNT = 10;

        /// <summary>
        /// Sets string data to clipboard.
        /// </summary>
        /// <param name="data">Data.</param>
        public static void SetData(string data)
        {
            SetData(DataFormats.UnicodeText, data);
        }

        /// <summary>
        /// Sets data to clipboard.
        /// Note, that there is an internal retry loop inside this method as clipboard might be temporary unavailable.
        /// </summary>
        /// <param name="format">Data format.</param>
        /// <param name="data">Data.</param>
        /// <exception cref="T:System.ArgumentNullException"><see cref="System.ArgumentNullException"/></exception>
        /// <exception cref="T:System.Runtime.InteropServices.COMException">
        ///   <see cref="System.Runtime.InteropServices.COMException"/>
        /// </exception>
        /// <exception cref="T:System.ArgumentException"><see cref="System.ArgumentException"/></exception>
        /// <exception cref="T:System.Threading.ThreadStateException"><see cref="System.Threading.ThreadStateException"/></exception>
        public static void SetData(string format, string data)
        {
            // Tries at most MAX_RETRY_COUNT (10) times; if every attempt throws, the method
            // returns without passing the exception on.
            for (int i = 0; i < MAX_RETRY_COUNT; i++)
            {
                try
                {
                    Clipboard.SetData(format, data);
                }
                catch (Exception)
                {
                    // The pause reuses MAX_RETRY_COUNT, so each failed attempt waits 10 ms before
                    // the next try.
                    Thread.Sleep(MAX_RETRY_COUNT);
                    continue;
                }
                
                // Reached only after a successful set, which ends the retry loop.
                return;
            }
        }
    }
}
