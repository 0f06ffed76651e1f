/*
 * A ClientMessage that pairs a method name with the exception raised there; both values are set in
 * the constructor and cannot be changed afterwards.
 */
using System;

namespace Sollenix.UI.Events
{
    public class ClientSciterExceptionMessage: ClientMessage
    {
        public ClientSciterExceptionMessage(string methodName, Exception exception)
        {
            this.MethodName = methodName;
            this.Exception = exception;
        }

        public string MethodName { get; private set; }

        public Exception Exception { get; private set; }
    }
}
