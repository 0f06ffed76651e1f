using System;

namespace Sollenix.Commons.Lang
{
    /// <summary>
    /// Сontains some useful methods for dealing with exceptions.
    /// </summary>
    public static class ExceptionUtils
    {
        /// <summary>
        /// Returns original exception by getting Exception.InnerException recursively
        /// </summary>
		public static Exception GetSourceException(Exception ex)
        {
            // ex must not be null. For A wrapping B wrapping C this returns C.
            if (ex.InnerException == null)
            {
                return ex;
            }
            return GetSourceException(ex.InnerException);
        }

        /// <summary>
        /// The exception chain as text, in the extension form the filter's files call.
        /// </summary>
        public static string FormatException(this Exception ex)
        {
            return StringUtils.FormatException(ex);
        }
    }
}
