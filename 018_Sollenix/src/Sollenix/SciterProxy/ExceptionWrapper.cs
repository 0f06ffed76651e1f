/*
 * Turns an exception raised by a backend API call into a PlatformError holding a fresh error id
 * and a message for the UI, and logs it. Exception types listed in
 * CustomHandledWrappedExceptions.IgnoredExceptions get their explanation text put in front of the
 * id. The message is the exception's own message, or its direct inner exception's message when
 * there is one.
 */
using SolleNix.Sciter.BaseApi.Helpers;
using SolleNix.Sciter.BaseApi.Host;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using System;
using Sollenix.UI.Utils;
using Exception = System.Exception;

namespace Sollenix.SciterProxy
{
    /// <summary>
    /// Exception wrapper implementation
    /// </summary>
    public class ExceptionWrapper : IExceptionWrapper
    {
        /// <summary>
        /// Wraps the specified exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="method">The method.</param>
        /// <returns>
        /// The wrapped exception as a <see cref="PlatformError" />.
        /// </returns>
        public object WrapException(Exception ex, BackendApiServiceMethod method)
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call yields a distinct
            // id.
            string errorId = Guid.NewGuid().ToString("N");

            string userExplanation;
            if (CustomHandledWrappedExceptions.IgnoredExceptions.TryGetValue(ex.GetType(), out userExplanation))
            {
                // For example, an explanation "Timeout" gives an id like "Timeout-3f2a…", so the
                // UI can recognise handled errors by their prefix.
                errorId = $"{userExplanation}-{errorId}";
                Logger.Verbose("API exception: {0}", userExplanation);
            }

            string errorMessage = GetPlatformErrorMessage(ex);

            var platformError = new PlatformError
            {
                Id = errorId,
                Message = errorMessage
            };

            // This is logged at error level for every exception, including those found in the
            // ignored table.
            Logger.Error("API exception: {0}{1}{2}", errorId, Environment.NewLine, ex);

            return platformError;
        }

        private static string GetPlatformErrorMessage(Exception exception)
        {
            if (exception.InnerException == null)
            {
                Logger.Verbose("User error: {0}", exception.Message);
                return exception.Message;
            }

            // Only one level is unwrapped; deeper inner exceptions are not consulted.
            return exception.InnerException.Message;
        }
    }
}
