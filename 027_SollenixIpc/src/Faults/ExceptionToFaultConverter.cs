/*
 * Turns an exception into the ExceptionDetail sent to a WCF client. A known exception type maps to
 * its typed fault, and any other type is wrapped in a plain ExceptionDetail.
 */
namespace Sollenix.Ipc.Faults
{
    using System;
    using System.Collections.Generic;
    using Sollenix.Commons.Exceptions;
    using SolleNix.Utils.Base.Logging;
    using System.ServiceModel;

    public static class ExceptionToFaultConverter
    {
        /// <summary>
        /// Keys are simple type names from nameof, each mapped to a factory that builds the
        /// matching fault.
        /// </summary>
        private static readonly Dictionary<string, Func<Exception, ExceptionDetail>> exceptionDictionary = new Dictionary<string, Func<Exception, ExceptionDetail>>()
        {
            { nameof(WrongLicenseKeyException), exception => new WrongLicenseKeyFault(exception) },
            { nameof(UserscriptDownloadException), exception => new UserscriptDownloadFault(exception) }
        };

        public static ExceptionDetail GetFaultFromException(Exception exception)
        {
            // Lookup uses the short Name of the runtime type, so a subclass with a different name
            // does not match. For example, WrongLicenseKeyException yields a WrongLicenseKeyFault,
            // while InvalidOperationException falls through to the generic detail.
            var exceptionName = exception.GetType().Name;

            ExceptionDetail exceptionDetail;
            Func<Exception, ExceptionDetail> createFault;
            if (!exceptionDictionary.TryGetValue(exceptionName, out createFault))
            {
                // Unmapped exceptions are logged at info level and passed on in the generic
                // wrapper.
                Logger.Info("Initial exception type not found in the exceptionDictionary. Sending initial exception to the client.");
                exceptionDetail = new ExceptionDetail(exception);
            }
            else
            {
                exceptionDetail = createFault(exception);
            }
            return exceptionDetail;
        }
    }
}
