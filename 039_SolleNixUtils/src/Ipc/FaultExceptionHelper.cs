using System;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;

namespace SolleNix.Utils.Ipc
{
    /// <summary>
    /// Walks the InnerException chain to its deepest exception. A null argument throws on the final
    /// Message read.
    /// </summary>
    public abstract class FaultExceptionHelper
    {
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
