using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;

namespace SolleNix.Utils.Ipc
{
    /// <summary>
    /// Turns the exceptions of a service call into FaultExceptions, through the map the service sets
    /// (ApplicationApiServerWithWrappedExceptions), and walks a fault's InnerException chain.
    /// </summary>
    public abstract class FaultExceptionHelper
    {
        private static Func<Exception, ExceptionDetail> _exceptionToFaultMap = exception => new ExceptionDetail(exception);

        public static void SetExceptionToFaultMap(Func<Exception, ExceptionDetail> exceptionToFaultMap)
        {
            _exceptionToFaultMap = exceptionToFaultMap;
        }

        public static void ExceptionToFaultWrapper(Action action)
        {
            ExceptionToFaultWrapper(() =>
            {
                action();
                return true;
            });
        }

        /// <summary>
        /// A FaultException passes as it is; any other exception goes to the client as a
        /// FaultException of the mapped detail.
        /// </summary>
        public static T ExceptionToFaultWrapper<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (FaultException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FaultException<ExceptionDetail>(_exceptionToFaultMap(ex), ex.Message);
            }
        }

        /// <summary>
        /// Walks the InnerException chain to its deepest exception. A null argument throws on the
        /// final Message read.
        /// </summary>
        public static string GetLastInnerMessage(Exception ex)
        {
            Exception lastException = ex;

            while (lastException != null)
            {
                lastException = lastException.InnerException;
                if (lastException != null)
                    ex = lastException;
            }

            return ex.Message;
        }
    }
}
